/*
 * Plain JSON shape of the stored account file. Every value is a string, so the reader decides how
 * to parse the numbers and the flag. Serialize and Deserialize wrap Newtonsoft.Json, and Order
 * fixes the field order in the written text.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace MainCtrl;

class CloudAuthenticationJson
{
    [JsonProperty( Order = 1 )]  public string EmailAddress = string.Empty;
    [JsonProperty( Order = 2 )]  public string Password = string.Empty;
    [JsonProperty( Order = 3 )]  public string OrganizationId = string.Empty;
    [JsonProperty( Order = 4 )]  public string OrganizationName = string.Empty;
    [JsonProperty( Order = 5 )]  public string UserId = string.Empty;
    [JsonProperty( Order = 6 )]  public string Token = string.Empty;
    [JsonProperty( Order = 7 )]  public string TokenExpiry = string.Empty;
    [JsonProperty( Order = 8 )]  public string AuthDate = string.Empty;
    [JsonProperty( Order = 9 )]  public string Updated = string.Empty;
    /// <summary>
    /// Fields absent from the parsed text keep these initial values, so a file without the flag
    /// reads as false.
    /// </summary>
    [JsonProperty( Order = 10 )] public string IsAuthenticationError = "false";

    public CloudAuthenticationJson()
    {
    }

    public bool SaveFile( string filePath )
    {
        try
        {
            string content = Serialize();
            // Writes the JSON unencrypted and truncates any existing file. Errors are logged and
            // give false.
            using( FileStream fs = new FileStream( filePath, FileMode.Create ) )
            using( StreamWriter sw = new StreamWriter( fs ) )
            {
                sw.Write( content );
            }
        }
        catch( Exception e )
        {
            SystemLogger.Info( LogEventType.COMM, e.ToString() );
            return false;
        }
        return true;
    }

    public string Serialize()
    {
        return JsonConvert.SerializeObject( this, Formatting.Indented );
    }

    public static CloudAuthenticationJson Deserialize( string sourceString )
    {
        // Returns null for the text "null", which CreateFromFile checks for; malformed text
        // throws.
        return JsonConvert.DeserializeObject<CloudAuthenticationJson>( sourceString );
    }
}
