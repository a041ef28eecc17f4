using System.Net;

namespace TelriVikCom.XmlParam.MiwsProxy
{
    /// <summary>
    /// The proxy server the programs reach the web service through (the wizard's proxy page edits it).
    /// </summary>
    public class XmlParamProxy : AbXmlParam
    {
        public bool propUse { get; set; }
        public bool propAccount { get; set; }
        public string propAddress { get; set; } = "";
        public int propPortNumber { get; set; }
        public string propUser { get; set; } = "";
        public string propPassword { get; set; } = "";

        /// <summary>
        /// The proxy at propAddress:propPortNumber, with the account's credentials when propAccount is set;
        /// null when the address is not a valid host.
        /// </summary>
        public WebProxy GetProxyInfo()
        {
            try
            {
                WebProxy proxy = new WebProxy(propAddress, propPortNumber);
                if (propAccount)
                {
                    proxy.Credentials = new NetworkCredential(propUser, propPassword);
                }
                return proxy;
            }
            catch (System.UriFormatException)
            {
                return null;
            }
        }
    }
}
