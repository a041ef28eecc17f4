/*
 * Static entry points for the printer cloud calls. Each builds a new RequestAPI from the given
 * credentials, forwards its arguments, and returns RequestAPI's success flag and response text. No
 * state is kept between calls, so every call carries its own AuthorizationHeader.
 */
using MainCtrl.Printer;

namespace MainCtrl;

/// <summary>
/// WEB APIを実行するクラスです。(<see cref="RequestAPI"/> をラップする)
/// </summary>
public class WebAPIs
{
    /// <summary>
    /// プリンター情報を元に、優先アップロードの要否・指示を取得します。
    /// </summary>
    public static bool CheckPriorityUpload(
        AuthorizationHeader auth,
        string orgId,
        string serialNo,
        string deviceCode,
        out string response )
    {
        RequestAPI requestPart = new RequestAPI( auth );
        return requestPart.CheckPriorityUpload( orgId, serialNo, deviceCode, out response );
    }

    /// <summary>
    /// 証書を作成します。
    /// </summary>
    public static bool CreateCertificate(
        AuthorizationHeader auth,
        string orgId,
        string serialNo,
        string modelName,
        string printerName,
        out string response )
    {
        RequestAPI requestPart = new RequestAPI( auth );
        return requestPart.CreateCertificate( orgId, serialNo, modelName, printerName, out response );
    }

    /// <summary>
    /// プリンター情報を元に、MIT操作結果履歴APIに送る情報を組み立て通信を実施する。
    /// </summary>
    public static bool UploadRemoteControlHistory(
        AuthorizationHeader auth,
        string orgId,
        string serial,
        string controlType,
        bool result,
        string operationId,
        out string response )
    {
        // result and operationId are passed on unchanged, and RequestAPI decides how they are
        // sent.
        RequestAPI requestPart = new RequestAPI( auth );
        return requestPart.UploadRemoteControlHistory( orgId, serial, controlType, result, operationId, out response );
    }
}
