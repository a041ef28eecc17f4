/*
 * Reads and writes the stored account file, which holds the JSON form of CloudAuthenticationJson
 * encrypted with AES using the key and IV held in this class. CreateFromFile decrypts and
 * deserializes the file, converts the string fields to numbers and a flag, and builds a
 * CloudAuthentication through CreateInstance. SaveToFile does the reverse, and CreateFromSignIn
 * builds the data from a sign-in response. Read failures give null rather than an exception, and
 * all of them except a missing file are logged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MainCtrl;

class CloudAuthenticationCreator : CloudAuthentication
{
    const string _CertificationFileName = "ZenravikDeviceParam.dat";
    /// <summary>
    /// This default location is shared by CreateFromFile and SaveToFile. SignOut in
    /// CloudAuthenticationManager deletes a path built from the same parts, so the two must change
    /// together.
    /// </summary>
    static readonly string _EncryptedCertificationFilePath = Path.Combine( CommonConst.RALTENIAUpPath, _CertificationFileName );

    // AES暗号化
    private readonly byte[] _Key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, };
    private readonly string _SuffixKey = "SUFFIX_KEY_PLACEHOLDER";

    private readonly byte[] _IV = new byte[] {
        0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00 };

    public CloudAuthenticationCreator()
    {
    }

    private static string DecryptFromBinaryFile( string encryptedFilePath, byte[] key, byte[] iv )
    {
        try
        {
            byte[] encryptedBytes = File.ReadAllBytes( encryptedFilePath );

            using var aes = Aes.Create();
            aes.Key = key;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            using var decryptor = aes.CreateDecryptor( aes.Key, aes.IV );
            using var memoryStream = new MemoryStream( encryptedBytes );
            using var cryptoStream = new CryptoStream( memoryStream, decryptor, CryptoStreamMode.Read );
            using var resultStream = new MemoryStream();

            cryptoStream.CopyTo( resultStream );
            byte[] decryptedBytes = resultStream.ToArray();

            return Encoding.UTF8.GetString( decryptedBytes );
        }
        catch( Exception ex )
        {
            // 必要に応じてログ出力
            SystemLogger.Error( LogEventType.COMM, $"Decryption failed: {ex.Message}" );
            // Any failure, such as an unreadable file or data whose padding does not check out
            // under this key, is logged and becomes null. CreateFromFile treats that the same as
            // an empty result.
            return null;
        }
    }

    public CloudAuthentication CreateFromFile( string filePath = null )
    {
        // With no path given, the default file is read; LoadSharedAuthFile passes another file in
        // the same format.
        filePath ??= _EncryptedCertificationFilePath;
        // A missing file returns null without logging, so callers cannot tell it apart from a
        // decryption failure by the result.
        if( !File.Exists( filePath ) ) { return null; }

        string fileString = DecryptFromBinaryFile( filePath, _Key, _IV );
        if( string.IsNullOrEmpty( fileString ) )
        {
            SystemLogger.Error( LogEventType.COMM, "Failed to decrypt authentication file." );
            return null;
        }

        CloudAuthenticationJson json;
        try
        {
            json = CloudAuthenticationJson.Deserialize( fileString );
            if( json == null )
            {
                SystemLogger.Error( LogEventType.COMM, "Deserialized JSON is null." );
                return null;
            }
        }
        catch( Exception ex )
        {
            SystemLogger.Error( LogEventType.COMM, $"JSON parse failed: {ex.Message}" );
            SystemLogger.Error( LogEventType.COMM, $"Content length: {fileString.Length}" );
            return null;
        }

        // bool.TryParse ignores case, so the lower-case text that SaveToFile writes reads back, as
        // do capitalised forms. Any other text counts as no error.
        if( !bool.TryParse( json.IsAuthenticationError, out bool isAuthError ) )
        {
            SystemLogger.Info( LogEventType.COMM, "read IsAuthError parameter failed." );
            isAuthError = false;
        }

        // Each time field stays -1 when it is empty or not a whole number. For example, "600"
        // parses to 600, while "12.5" or "" keep -1.
        long tokenExpiry = -1;
        if( !string.IsNullOrEmpty( json.TokenExpiry ) && long.TryParse( json.TokenExpiry, out long temp ) )
        {
            tokenExpiry = temp;
        }

        long authDate = -1;
        if( !string.IsNullOrEmpty( json.AuthDate ) && long.TryParse( json.AuthDate, out temp ) )
        {
            authDate = temp;
        }

        long updated = -1;
        if( !string.IsNullOrEmpty( json.Updated ) && long.TryParse( json.Updated, out temp ) )
        {
            updated = temp;
        }

        return CreateInstance( json.EmailAddress, json.Password, json.OrganizationId, json.OrganizationName,
                               json.UserId, json.Token, tokenExpiry, authDate, updated,
                               isAuthError );
    }

    /// <summary>
    /// 認証用データを暗号化して保存します（<see cref="CreateFromFile"/>が読む形式）。
    /// </summary>
    public bool SaveToFile( CloudAuthentication auth, long updated )
    {
        // Numbers and the flag become strings to fit the all-string JSON shape, and the flag is
        // lower-cased. The updated argument replaces auth.Updated in the saved file.
        var json = new CloudAuthenticationJson
        {
            EmailAddress = auth.EmailAddress, Password = auth.Password, OrganizationId = auth.OrganizationId,
            OrganizationName = auth.OrganizationName, UserId = auth.UserId, Token = auth.Token,
            TokenExpiry = auth.TokenExpiry.ToString(), AuthDate = auth.AuthDate.ToString(), Updated = updated.ToString(),
            IsAuthenticationError = auth.IsAuthenticationError.ToString().ToLowerInvariant(),
        };
        try
        {
            byte[] plain = Encoding.UTF8.GetBytes( json.Serialize() );
            using var aes = Aes.Create();
            // Aes.Create defaults to CBC with PKCS7 padding, which matches what
            // DecryptFromBinaryFile sets explicitly. Changing either side alone makes saved files
            // unreadable.
            using var encryptor = aes.CreateEncryptor( _Key, _IV );
            // The folder is created first, so a save succeeds when it does not yet exist. The file
            // written is the default path regardless of any path CreateFromFile may have read.
            Directory.CreateDirectory( Path.GetDirectoryName( _EncryptedCertificationFilePath ) );
            File.WriteAllBytes( _EncryptedCertificationFilePath, encryptor.TransformFinalBlock( plain, 0, plain.Length ) );
        }
        catch( Exception ex )
        {
            SystemLogger.Error( LogEventType.COMM, $"Encryption failed: {ex.Message}" );
            return false;
        }
        return true;
    }

    /// <summary>
    /// サインインの応答（organization_id, user_id, token, token_expiry）から認証用データを作ります。
    /// </summary>
    public CloudAuthentication CreateFromSignIn( string emailAddress, string password, Newtonsoft.Json.Linq.JObject login, long now )
    {
        // Missing keys cast to null strings, except organization_name, which becomes empty, and
        // token_expiry, which becomes -1. AuthDate and Updated both take now, and the error flag
        // starts as false.
        return CreateInstance( emailAddress, password, (string)login["organization_id"], (string)login["organization_name"] ?? string.Empty,
                               (string)login["user_id"], (string)login["token"], (long?)login["token_expiry"] ?? -1, now, now, false );
    }
}
