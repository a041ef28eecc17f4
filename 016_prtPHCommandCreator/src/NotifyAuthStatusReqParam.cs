using Newtonsoft.Json;


namespace prtPHCommandCreator
{
    /// <summary>
    /// This is the parameter part of the authentication status messages.
    /// </summary>
    [JsonObject]
    public class NotifyAuthStatusReqParam : IParameter
    {
        [JsonProperty(Order = 0)]
        public AuthConfig Auth_config { get; set; }

        /// <summary>
        /// 通知情報保存用クラスは別に存在するので、ホストへ送信する際はこちらでコピーしてから発行する。
        /// </summary>
        /// <param name="notifyAuthStatusReqParam">コピー元</param>
        [JsonConstructor]
        public NotifyAuthStatusReqParam(NotifyAuthStatusReqParam notifyAuthStatusReqParam)
        {
            // When Newtonsoft.Json binds this constructor for deserialization, a null argument
            // leaves Auth_config null.
            if (notifyAuthStatusReqParam is null)
            {
                return;
            }
            // Auth_config is shared by reference, so this is not a deep copy despite the notes at
            // its callers.
            Auth_config = notifyAuthStatusReqParam.Auth_config;
        }

        public NotifyAuthStatusReqParam(AuthConfig authConfig)
        {
            Auth_config = authConfig;
        }
    }

    [JsonObject]
    public class AuthConfig
    {
        [JsonProperty(Order = 0)]
        public string Request_type { get; set; } = string.Empty;

        [JsonProperty(Order = 1)]
        public string Updated_at_uts { get; set; } = string.Empty;

        public AuthConfig()
        {

        }

        /// <summary>
        /// Throws if authConfig is null.
        /// </summary>
        public AuthConfig(AuthConfig authConfig)
        {
            Request_type = authConfig.Request_type;
            Updated_at_uts = authConfig.Updated_at_uts;
        }
        public AuthConfig(string requestType, string updatedAtUts)
        {
            Request_type = requestType;
            Updated_at_uts = updatedAtUts;
        }
    }
}
