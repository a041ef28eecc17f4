using System;
using Newtonsoft.Json;
using System.Net.Http;

namespace MainCtrl
{
    public class SignInDashBoard
    {
        private AuthorizationHeader _Auth;

        public SignInDashBoard(AuthorizationHeader auth)
        {
            _Auth = auth;
        }

        public bool SignIn(out string response, out DateTimeOffset receivedAt)
        {
            response = string.Empty;
            receivedAt = DateTimeOffset.MinValue;
            bool bRslt = false;

            try
            {
                var request = ApiRequestCreatorFactory.CreateInstance().CreateRequestPostLogin(_Auth);
                
                using (var client = new HttpClient())
                {
                    var taskResp = client.SendAsync(request);

                    HttpResponseMessage httpResp = taskResp.Result;
                    response = httpResp.Content.ReadAsStringAsync().Result;
                }
                
                // 認証時刻取得
                receivedAt = DateTimeOffset.Now;

                // 認証成功判定
                if (response.IndexOf("organization_id") != -1 && response.IndexOf("user_id") != -1 && response.IndexOf("token") != -1)
                {
                    bRslt = true;
                }
                else
                {
                    response = AnalizeResponse.AnalyzeErrorResponseString(response);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                response = AnalizeResponse.AnalyzeErrorResponseString(ex.ToString());
            }

            return bRslt;
        }
    }
}
