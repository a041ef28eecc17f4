using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.MiwsExcept;
using TelriVikCom.RegFile;
using TelriVikCom.XmlParam.MiwsProxy;

namespace TelriVik.Program
{
    /// <summary>
    /// The search: asks the web service (getSoftware) which versions of the RIP (-regrip) are newer than
    /// the installed one, read from its product files (GaltenexProducts\&lt;-regrip&gt;\ProductCode, Version).
    /// </summary>
    public class IFSearch
    {
        private string MyName = "IFSearch";

        /// <summary>
        /// Fills info.Programs and sets info.DownloadInforStatus (exist, none or error); a failure is
        /// thrown as MiwsException (log only) with the status left at error.
        /// </summary>
        public void Execute(ActionInfoProgram info)
        {
            MiwsException mex = new MiwsException(MyName + "(Execute)");
            info.DownloadInforStatus = ActionInfoProgram.DW_DATA_STATUS_ERROR;
            info.ErrorMessage = null;
            info.Programs.Clear();
            try
            {
                mex.NtLogOut(1, "Start--->");
                string productDir = Path.Combine(InitData.Instance.GaltenexProductsPath, InitData.Instance.ArgRegRLP ?? "");
                RegFileAccess reg = new RegFileAccess();
                UTF8Encoding utf = new UTF8Encoding(false);
                string productNo, version;
                if (!reg.Read1Line(Path.Combine(productDir, AbComConst.REG_KEY_PRODUCTCODE), utf, out productNo)
                    || !reg.Read1Line(Path.Combine(productDir, AbComConst.REG_KEY_RIP_VERSION), utf, out version))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "No product information in " + productDir);
                    throw mex;
                }
                mex.NtLogOut(1, "Product " + productNo + " " + version);

                using (miws.miws service = new miws.miws())
                {
                    service.Proxy = GetProxy();
                    string[] requireVersion, updataUrl, versionTitle, infoUrl, updataSize;
                    string errorID, errorMsg;
                    string[] versions = service.getSoftware(productNo, version, CultureInfo.CurrentUICulture.Name,
                        out requireVersion, out updataUrl, out versionTitle, out infoUrl, out updataSize, out errorID, out errorMsg);
                    if (!string.IsNullOrEmpty(errorID))
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, errorID + ": " + errorMsg);
                        throw mex;
                    }
                    for (int i = 0; versions != null && i < versions.Length; i++)
                    {
                        info.Programs.Add(new DownloadProgram
                        {
                            Version = versions[i], RequireVersion = requireVersion[i], Url = updataUrl[i],
                            Title = versionTitle[i], InfoUrl = infoUrl[i], Size = updataSize[i],
                        });
                    }
                }
                mex.NtLogOut(1, info.Programs.Count + " newer program(s)");
                info.DownloadInforStatus = info.Programs.Count > 0 ? ActionInfoProgram.DW_DATA_STATUS_EXIST : ActionInfoProgram.DW_DATA_STATUS_NONE;
            }
            catch (MiwsException ex)
            {
                info.ErrorMessage = ex.Message;
                throw;
            }
            catch (Exception e)
            {
                info.ErrorMessage = e.Message;
                mex.SetParameter(MiwsException.OUT_MODE_ERROUT, e.Message);
                throw mex;
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }

        /// <summary>The proxy page's server when it is to be used, else a direct connection.</summary>
        public static IWebProxy GetProxy()
        {
            XmlParamProxy proxy = InitData.Instance.ParamProxyInstance;
            return proxy != null && proxy.propUse ? proxy.GetProxyInfo() : new WebProxy();
        }
    }
}
