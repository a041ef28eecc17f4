/*
 * Sends a HttpWebRequest synchronously and returns the whole response body as text. The response,
 * stream and reader are disposed in reverse order of creation.
 */
using System.IO;
using System.Net;

namespace MainCtrl;

/// <summary>
/// WebResponce系処理ユーティリティメソッドを押し込むクラスです。
/// </summary>
public static class WebResponseHelper
{
    /// <summary>
    /// WEBサーバからのレスポンスを読み込みます。
    /// </summary>
    /// <param name="request">リクエスト</param>
    /// <returns>サーバからのレスポンス</returns>
    public static string ReadResponse( HttpWebRequest request )
    {
        // GetResponse blocks, and it throws WebException for error status codes, so callers get no
        // body text in those cases.
        using( WebResponse response = request.GetResponse() )
        using( Stream stream = response.GetResponseStream() )
        using( StreamReader reader = new StreamReader( stream ) )
        {
            return reader.ReadToEnd();
        }
    }
}
