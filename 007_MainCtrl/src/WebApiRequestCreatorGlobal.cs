/*
 * Production endpoints, used by the factory when no environment flag is set. When MAINCTRL_API_URL
 * is set, only these paths matter, since ApiUrl replaces the scheme and host.
 */
namespace MainCtrl;

/// <summary>
/// WEB APIのRequestメッセージ(<see cref="HttpRequestMessage"/>)を作成するクラスです。
/// ※Globalモデル基準です
/// </summary>
class WebApiRequestCreatorGlobal : AbWebApiRequestCreator
{
    // ------------------------------------------
    // URL関係
    // ------------------------------------------
    protected override string ApiUrlPostLogin            => "https://prd-api.example/prd/front/login";
    protected override string ApiUrlGetCheckPriorityUpload => "https://prd-api.example/prd/printers/devicecode/judge";
    protected override string ApiUrlPostCreateCertificate => "https://prd-api.example/prd/printers/certificate";
    protected override string ApiUrlPostUploadHistory => "https://prd-api.example/prd/printers/control_printer/result";
}
