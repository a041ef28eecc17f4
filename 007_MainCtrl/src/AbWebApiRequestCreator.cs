/*
 * Builds the HttpRequestMessage for each cloud call. A subclass supplies four endpoint URLs, and
 * ApiUrl may replace their scheme and host with the MAINCTRL_API_URL environment value. SetHeader
 * adds the credential headers, and the two Post calls that carry data add a form body through
 * SetBody. The Get call puts its parameters in the URL through GetQueryString instead. Each Create
 * method returns a new request that the caller sends and owns, and nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace MainCtrl;

/// <summary>
/// WEB APIのRequestメッセージ(<see cref="HttpRequestMessage"/>)を作成する抽象クラスです。
/// </summary>
abstract class AbWebApiRequestCreator
{
    // ------------------------------------------
    // ヘッダーキー関係
    // ------------------------------------------
    const string HeaderKeyAuthorization = "Authorization";
    const string HeaderKeyUser          = "User";
    const string HeaderKeyPassword      = "Password";

    // ------------------------------------------
    // URL関係
    // ------------------------------------------
    protected abstract string ApiUrlPostLogin { get; }
    protected abstract string ApiUrlPostCreateCertificate { get; }
    protected abstract string ApiUrlGetCheckPriorityUpload { get; }
    protected abstract string ApiUrlPostUploadHistory { get; }

    /// <summary>
    /// The MAINCTRL_API_URL setting (e.g. http://127.0.0.1:8085) takes the place of the URL's scheme and host; the path stays.
    /// </summary>
    static string ApiUrl( string url ) => System.Environment.GetEnvironmentVariable( "MAINCTRL_API_URL" ) is string baseUrl && baseUrl != ""
        ? baseUrl.TrimEnd( '/' ) + new System.Uri( url ).PathAndQuery : url;

    // ------------------------------------------
    // ヘッダー関係
    // ------------------------------------------
    #region ヘッダー関係
    protected bool SetHeader( ref HttpRequestMessage request, AuthorizationHeader auth )
    {
        // A null request yields false and adds no headers. The Create methods ignore this result,
        // and each of them passes a request it has just built.
        if( request == null ) { return false; }

        // The access key, e-mail address and password each go into their own header on every
        // request, as given and without encoding.
        request.Headers.Add( HeaderKeyAuthorization, auth.AccessKey );
        request.Headers.Add( HeaderKeyUser, auth.EmailAddress );
        request.Headers.Add( HeaderKeyPassword, auth.Password );
        return true;
    }
    #endregion

    // ------------------------------------------
    // ボディ関係
    // ------------------------------------------
    #region ボディ関係
    protected bool SetBody( ref HttpRequestMessage request, Dictionary<string, object> parameters )
    {
        // form URL encoded
        string body = string.Join(
            "&",
            parameters.Select( pair =>  // IEnumerable<KeyValuePair<string, object>>
                    string.Format(
                        "{0}={1}",
                        System.Uri.EscapeDataString( pair.Key ),            // key to string.
                        System.Uri.EscapeDataString( pair.Value.ToString() )// value to string.
                    )
            ).ToArray() );

        // Each key and value has already been percent-escaped by Uri.EscapeDataString, whose
        // output is ASCII, so ASCII encoding loses nothing. Values must be non-null, because each
        // is turned to text with ToString. For example, {serial: "A B", n: 3} becomes
        // "serial=A%20B&n=3".
        var content = new ByteArrayContent( Encoding.ASCII.GetBytes( body ) );
        content.Headers.ContentType = new MediaTypeHeaderValue( "application/x-www-form-urlencoded" );
        request.Content = content; // body 格納

        return true;
    }

    /// <summary>
    /// Sends the given text unescaped as UTF-8 bytes, labelled with the same form media type as the
    /// dictionary overload.
    /// </summary>
    protected bool SetBody( ref HttpRequestMessage request, string jsonBody )
    {
        var content = new ByteArrayContent( Encoding.UTF8.GetBytes( jsonBody ) );
        content.Headers.ContentType = new MediaTypeHeaderValue( "application/x-www-form-urlencoded" );
        request.Content = content;

        return true;
    }
    #endregion

    /// <summary>
    /// クエリ文字列を生成する
    /// </summary>
    protected static string GetQueryString( Dictionary<string, object> query )
    {
        // A null or empty dictionary gives an empty string, so the endpoint URL is used as it is.
        if( query == null || query.Count == 0 ) { return ""; }

        List<string> pairs = new();
        foreach( var pair in query )
        {
            // keyはEscapeDataStringだけ
            string key = System.Uri.EscapeDataString( pair.Key );

            // valueはnullチェックしてからEscapeDataStringで処理する
            string value = pair.Value?.ToString() ?? string.Empty;
            // Escaping happens before the emptiness check, and only a null or empty original value
            // escapes to empty, so those pairs are dropped. For example, {org: "x", dev: null}
            // gives "?org=x".
            value = System.Uri.EscapeDataString( value );

            // value が空なら追加しない
            if( !string.IsNullOrEmpty( value ) )
            {
                pairs.Add( key + "=" + value );
            }
        }

        // If every pair was dropped, the result is a bare "?", which is still appended to the URL.
        return "?" + string.Join( "&", pairs );
    }

    // ------------------------------------------
    // 生成処理
    // ------------------------------------------
    public HttpRequestMessage CreateRequestPostLogin( AuthorizationHeader auth )
    {
        // Login sends only the credential headers and no body.
        HttpRequestMessage request = new HttpRequestMessage( HttpMethod.Post, ApiUrl( ApiUrlPostLogin ) );

        // ------------------------------------------
        // ヘッダー
        // ------------------------------------------
        SetHeader( ref request, auth );

        request.Method = HttpMethod.Post;

        return request;
    }

    public HttpRequestMessage CreateRequestCheckPriorityUpload( AuthorizationHeader auth, Dictionary<string, object> query )
    {
        string queryString = GetQueryString( query );

        // The query is appended before ApiUrl runs. When the override is set, PathAndQuery keeps
        // the query, and only the scheme and host are swapped.
        HttpRequestMessage request = new HttpRequestMessage( HttpMethod.Get, ApiUrl( ApiUrlGetCheckPriorityUpload + queryString ) );

        // ------------------------------------------
        // ヘッダー
        // ------------------------------------------
        SetHeader( ref request, auth );

        request.Method = HttpMethod.Get;
        return request;
    }

    public HttpRequestMessage CreateRequestPostCreateCertificate( AuthorizationHeader auth, Dictionary<string, object> query )
    {
        HttpRequestMessage request = new HttpRequestMessage( HttpMethod.Post, ApiUrl( ApiUrlPostCreateCertificate ) );

        // ------------------------------------------
        // ヘッダー
        // ------------------------------------------
        SetHeader( ref request, auth );

        request.Method = HttpMethod.Post;
        // The dictionary is sent in the body as form fields, not in the URL.
        SetBody( ref request, query );

        return request;
    }

    public HttpRequestMessage CreateRequestUploadHistory( AuthorizationHeader auth, Dictionary<string, object> query )
    {
        HttpRequestMessage request = new HttpRequestMessage( HttpMethod.Post, ApiUrl( ApiUrlPostUploadHistory ) );

        // ------------------------------------------
        // ヘッダー
        // ------------------------------------------
        SetHeader( ref request, auth );

        request.Method = HttpMethod.Post;
        // Uses the same form-body layout as the certificate request; only the endpoint differs.
        SetBody( ref request, query );

        return request;
    }
}
