/*
 * Endpoints chosen when IsConnectNewFeature is set and neither development nor production test is.
 * Their paths differ from production only in the first segment.
 */
namespace MainCtrl;

class WebApiRequestCreatorGlobalNewFeature : AbWebApiRequestCreator
{
    protected override string ApiUrlPostLogin => "https://new-feature-api.example/new-feature/front/login";
    protected override string ApiUrlGetCheckPriorityUpload => "https://new-feature-api.example/new-feature/printers/devicecode/judge";
    protected override string ApiUrlPostCreateCertificate => "https://new-feature-api.example/new-feature/printers/certificate";
    protected override string ApiUrlPostUploadHistory => "https://new-feature-api.example/new-feature/printers/control_printer/result";
}
