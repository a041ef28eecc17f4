using System;
using System.Collections.Generic;
using System.Net.Http;

namespace MainCtrl.Printer
{
    /// <summary>
    /// プリンター関連の WEB API を実行するクラスです。
    /// </summary>
    public class RequestAPI
    {
        private AuthorizationHeader _Auth;

        public RequestAPI(AuthorizationHeader auth)
        {
            _Auth = auth;
        }

        /// <summary>
        /// 優先アップロードの要否を取得します。
        /// </summary>
        public bool CheckPriorityUpload(string orgId, string serialNo, string deviceCode, out string response)
        {
            var query = new Dictionary<string, object>
            {
                { CommonConst.QueryNameOrganizationId, orgId },
                { CommonConst.QueryNameSerialNumber, serialNo },
                { CommonConst.QueryNameDeviceCode, deviceCode },
            };
            return Send(ApiRequestCreatorFactory.CreateInstance().CreateRequestCheckPriorityUpload(_Auth, query), out response);
        }

        /// <summary>
        /// 証書を作成します。
        /// </summary>
        public bool CreateCertificate(string orgId, string serialNo, string modelName, string printerName, out string response)
        {
            var query = new Dictionary<string, object>
            {
                { CommonConst.QueryNameOrganizationId, orgId },
                { CommonConst.QueryNameSerialNumber, serialNo },
                { CommonConst.QueryNamePrinterModel, modelName },
                { CommonConst.QueryNamePrinterName, printerName },
            };
            return Send(ApiRequestCreatorFactory.CreateInstance().CreateRequestPostCreateCertificate(_Auth, query), out response);
        }

        /// <summary>
        /// プリンター操作結果の履歴を送信します。
        /// </summary>
        public bool UploadRemoteControlHistory(string orgId, string serial, string controlType, bool result, string operationId, out string response)
        {
            var query = new Dictionary<string, object>
            {
                { CommonConst.QueryNameOrganizationId, orgId },
                { CommonConst.QueryNameSerialNumber, serial },
                { CommonConst.QueryNameControlType, controlType },
                { CommonConst.QueryNameResult, result },
                { CommonConst.QueryNameOperationId, operationId },
            };
            return Send(ApiRequestCreatorFactory.CreateInstance().CreateRequestUploadHistory(_Auth, query), out response);
        }

        /// <summary>
        /// リクエストを送信し、成功ならレスポンス本文、失敗なら <see cref="AnalizeResponse"/> の結果を返します。
        /// </summary>
        private static bool Send(HttpRequestMessage request, out string response)
        {
            response = string.Empty;
            try
            {
                bool isSuccess;
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResp = client.SendAsync(request).Result;
                    response = httpResp.Content.ReadAsStringAsync().Result;
                    isSuccess = httpResp.IsSuccessStatusCode;
                }

                if (!isSuccess)
                {
                    response = AnalizeResponse.AnalyzeErrorResponseString(response);
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                response = AnalizeResponse.AnalyzeErrorResponseString(ex.ToString());
                return false;
            }
        }
    }
}
