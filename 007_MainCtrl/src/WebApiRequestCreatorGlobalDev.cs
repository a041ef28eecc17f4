/*
 * Development endpoints, chosen when IsConnectDevEnv is set. Their paths match the production set
 * apart from the environment prefix.
 */
namespace MainCtrl;

class WebApiRequestCreatorGlobalDev : AbWebApiRequestCreator
{
    // ここにGlobalModelで開発用でAPIをアクセスする情報が入る
    protected override string ApiUrlPostLogin => "https://stg-api.example/stg/front/login";
    protected override string ApiUrlGetCheckPriorityUpload => "https://stg-api.example/stg/printers/devicecode/judge";
    protected override string ApiUrlPostCreateCertificate => "https://stg-api.example/stg/printers/certificate";
    protected override string ApiUrlPostUploadHistory => "https://stg-api.example/stg/printers/control_printer/result";
}
