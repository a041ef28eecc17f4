/*
 * Holds the authentication status block sent under Auth_config: a request-type text and a
 * UNIX-time text. AuthConfig.TryParse validates those two strings and fills the parsed Request and
 * Updated values, which are kept out of JSON. The other constructors leave them at None and 0. The
 * parameter class can be copied from another instance, and its JSON constructor takes that copy
 * path.
 */
using System;
using Newtonsoft.Json;


namespace prtPHCommandCreator
{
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
            // Newtonsoft.Json passes null here when no key is named like the parameter, so
            // Auth_config is set afterwards through its setter.
            if (notifyAuthStatusReqParam is null)
            {
                return;
            }
            // The AuthConfig object is shared with the source, not copied.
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
        /// Copies only the two strings; Request and Updated stay None and 0 because only TryParse
        /// sets them.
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

        /// <summary>Request_type as its value ("SignIn", "SignOut" or their numbers)</summary>
        public enum RequestType
        {
            None,
            SignIn,
            SignOut
        }

        /// <summary>The parsed Request_type</summary>
        [JsonIgnore]
        public RequestType Request { get; private set; }

        /// <summary>The parsed Updated_at_uts (UNIX seconds)</summary>
        [JsonIgnore]
        public long Updated { get; private set; }

        /// <summary>
        /// Reads a request type other than None and a UNIX time.
        /// </summary>
        public static bool TryParse(string reqType, string updatedUts, out AuthConfig authConfig)
        {
            authConfig = null;
            // Enum.TryParse accepts both names and numbers, so IsDefined rejects values outside
            // the enum: "7" fails, and so does "SignIn, SignOut", which gives 3. None is refused
            // whether given as "None" or "0". Updated must parse as a long.
            if (!Enum.TryParse(reqType, out RequestType request) || !Enum.IsDefined(typeof(RequestType), request)
                || request == RequestType.None || !long.TryParse(updatedUts, out long updated))
            {
                return false;
            }

            // Example: ("SignIn", "12345") gives Request SignIn and Updated 12345, and keeps the
            // original strings for serialization. ("2", "42") gives SignOut.
            authConfig = new AuthConfig(reqType, updatedUts) { Request = request, Updated = updated };
            return true;
        }
    }
}
