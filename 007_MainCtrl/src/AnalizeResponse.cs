/*
 * Reduces an error response text to a bare HTTP error code when it contains one of the
 * HttpErrorCodes values in parentheses; otherwise it returns "null" for empty input, or the text
 * unchanged.
 */
using System;
using System.Globalization;

namespace MainCtrl;

class AnalizeResponse
{
    public static string AnalyzeErrorResponseString( string response )
    {
        if( string.IsNullOrEmpty( response ) ) { return "null"; }

        foreach( var code in Enum.GetValues( typeof( HttpErrorCodes ) ) )
        {
            if( response.Contains( string.Format( CultureInfo.InvariantCulture, "({0})", (int)code ) ) )
            {
                return ((int)code).ToString( CultureInfo.InvariantCulture );
            }
        }

        return response;
    }
}
