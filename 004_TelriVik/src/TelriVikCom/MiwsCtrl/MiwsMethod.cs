using System;
using System.Collections.Generic;

using AppStartup;
using TelriVik.AppWebcInfoNotify;
using TelriVikCom.MiwsExcept;

namespace TelriVikCom.MiwsCtrl
{
    /// <summary>
    /// The notifier's web service calls, through 004's miws client (so it lives in 004's project: TelriVikCom
    /// cannot reference the program that references it). StartMiws first, then the calls.
    /// </summary>
    public class MiwsMethod
    {
        private TelriVik.AppWebcInfoNotify.miws.miws service;

        /// <summary>
        /// Makes the client for the service's address (setting AppWebcNotify_miws_miws) with the proxy settings
        /// and the service's account; false (logged) when the proxy settings cannot be used.
        /// </summary>
        public bool StartMiws()
        {
            MiwsException mex = new MiwsException("MiwsMethod(StartMiws)");
            try
            {
                service = new TelriVik.AppWebcInfoNotify.miws.miws();
                service.Proxy = StartupHelper.GetWebProxy() ?? service.Proxy;
                service.Credentials = StartupHelper.GetNetworkCredential();
                mex.NtLogOut(1, "Service " + service.Url);
                return true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
                return false;
            }
        }

        /// <summary>
        /// The profiles for one printer and ink opened on or after searchDate (yyyyMMdd): getDeviceProfile with the
        /// codes, the product, the firmware and RIP versions, the locale and the target (its area code). The names
        /// are not part of the call. A service error is thrown as MiwsException.
        /// </summary>
        public List<DataNewProfileInfo> GetNewProfile(string productNo, string ripVersion, string localeId, string machineCode,
            string machineSubCode, string machineInCode, string machineName, string inkCode, string inkName, string farmVersion,
            string targetOS, string searchDate)
        {
            MiwsException mex = new MiwsException("MiwsMethod(GetNewProfile)");
            string[] subCD, innerCD, inkCD, colorSetCD, outputSettingCD, fileSize, infoUrl, openDate, profileVersion, mediaCD,
                reqVersionFarm, maxVersionFarm, reqVersionRL, maxVersionRL, mediaName, mediaMaterialName, mediaMakerName, maps4Label;
            string errorID, errorMsg;
            service.getDeviceProfile(machineCode, machineSubCode, machineInCode, inkCode, productNo, farmVersion, ripVersion, localeId,
                targetOS, searchDate, out subCD, out innerCD, out inkCD, out colorSetCD, out outputSettingCD, out fileSize, out infoUrl,
                out openDate, out profileVersion, out mediaCD, out reqVersionFarm, out maxVersionFarm, out reqVersionRL, out maxVersionRL,
                out mediaName, out mediaMaterialName, out mediaMakerName, out maps4Label, out errorID, out errorMsg);
            if (!string.IsNullOrEmpty(errorID))
            {
                mex.SetParameter(MiwsException.OUT_MODE_ERROUT, errorID + ": " + errorMsg);
                throw mex;
            }
            List<DataNewProfileInfo> profiles = new List<DataNewProfileInfo>();
            for (int i = 0; infoUrl != null && i < infoUrl.Length; i++)
            {
                profiles.Add(new DataNewProfileInfo { InfoUrl = infoUrl[i], Version = profileVersion[i] });
            }
            mex.NtLogOut(1, machineName + " " + inkName + ": " + profiles.Count + " profile(s)");
            return profiles;
        }
    }
}
