/*
 * Json.NET shape of an authentication status notice: a header, then a PARA object holding the
 * request type and an update time kept as text. Header here is a new property of type InfHeader
 * that hides Command.Header, so code that holds the object as a Command sees the inherited
 * CmdHeader instead.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace MainCtrl
{
    [DataContract]
    public class NoticeAuthStatus : Command
    {
        [JsonProperty("HEADER")]
        public InfHeader Header { get; set; } = new InfHeader();

        [JsonProperty("PARA")]
        public AuthPara Para { get; set; } = new AuthPara();
    }

    public class AuthPara
    {
        [JsonProperty("Auth_config")]
        public AuthConfig AuthConfig { get; set; } = new AuthConfig();
    }

    public class AuthConfig
    {
        [JsonProperty("Request_type")]
        public AuthType RequestType { get; set; }

       [JsonProperty("Updated_at_uts")]
        public string UpdatedAtUts { get; set; } = string.Empty;
    }
}
