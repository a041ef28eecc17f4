/*
 * Production test endpoints, chosen when IsConnectPrdTest is set and IsConnectDevEnv is not. The
 * factory checks this flag after the development flag.
 */
namespace MainCtrl;

class WebApiRequestCreatorGlobalPrdTest : AbWebApiRequestCreator
{
    // ここにGlobalModelで本番テスト用でAPIをアクセスする情報が入る
    protected override string ApiUrlPostLogin => "https://prd-test-api.example/prd-test/front/login";
    protected override string ApiUrlGetCheckPriorityUpload => "https://prd-test-api.example/prd-test/printers/devicecode/judge";
    protected override string ApiUrlPostCreateCertificate => "https://prd-test-api.example/prd-test/printers/certificate";
    protected override string ApiUrlPostUploadHistory => "https://prd-test-api.example/prd-test/printers/control_printer/result";
}
