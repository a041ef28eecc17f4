/*
 * Asks the MIWS service, through MiwsMethod, for new profiles for each target printer and ink. It
 * uses the product record from StartupHelper.GetAppInformation, and as the date filter the day
 * after the saved FinalProfileDate. GetProfileTarget picks the targets by the notify setting's
 * TypeProfile. GetNewProfileAnyUpdate stops at the first offered profile whose file name is not
 * installed in the local profile database, and records in NeedUpdateCheckDate whether the check
 * ran. GetNewProfile collects every offer, one list per target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace TelriVik.AppWebcInfoNotify.Profile
{
    using TelriVikCom.Ini;
    using TelriVikCom.Initialize;
    using TelriVikCom.ConsoleLog;
    using TelriVikCom.ComConst;
    using TelriVikCom.MiwsCtrl;
    using TelriVikCom.MiwsExcept;
    using TelriVikCom.ProfileMDB;

    using TelriVik.SerialPrinterInfo;
    using AppStartup;

    using DataAppInformation = TelriVik.AppWebcInfoNotify.DataAppInformation;
    using DataMachineInfo = TelriVik.SerialPrinterInfo.DataMachineInfo;

    public class CheckProfileUpdate
    {

        public CheckProfileUpdate()
        {
            // NeedUpdateCheckDate starts false and only GetNewProfileAnyUpdate changes it.
            NeedUpdateCheckDate = false;
        }

        /// <summary>
        /// Get profile list of need update from miws system.
        /// </summary>
        /// <returns>new profile informations</returns>
        public bool GetNewProfileAnyUpdate()
        {


            // Returns false when there is no product record, the service does not start, there are
            // no targets, a query throws, or every offered profile is already installed.
            bool result = false;
            MiwsMethod miwsMethod = new MiwsMethod();
            DataAppInformation appInfo = StartupHelper.GetAppInformation();

            if (appInfo != null)
            {
                bool startFlag = miwsMethod.StartMiws();

                if (startFlag)
                {
                    // Set as soon as the service starts, even if no targets are found. It is not
                    // cleared at the start of each call, so a true from an earlier call survives a
                    // later call that returns before this point.
                    NeedUpdateCheckDate = true;
                    List<DataMachineInfo> profiles = GetProfileTarget();
                    if (profiles != null)
                    {
                        // The database connection is opened once for all targets and closed after
                        // the loop, including after a break.
                        ProfilemdbCtrl pdb = new ProfilemdbCtrl();
                        pdb.ConnectDB();

                        // query machine codes
                        string targetOS = "ALL";

                        // A FinalProfileDate of day D is sent as D plus one day in yyyyMMdd form,
                        // so the filter starts from the day after the saved date.
                        DateTime final_date = SettingFile.LoadNotifySetting().FinalProfileDate;
                        final_date = final_date.AddDays(1);
                        string finaldate_str = final_date.ToString("yyyyMMdd");

                        foreach (DataMachineInfo profile in profiles)
                        {

                            List<DataNewProfileInfo> nProfile = new List<DataNewProfileInfo>();
                            try
                            {
                                nProfile = miwsMethod.GetNewProfile(appInfo.ProductNo, appInfo.RipVersion, appInfo.LocaleId, profile.MachineCode, profile.MachineSubCode, profile.MachineInCode,
                                profile.MachineName, profile.InkCode, profile.InkName, null, targetOS, finaldate_str);
                            }
                            catch
                            {
                                // Any query failure ends the whole check: the loop stops, result
                                // stays false because a true would already have ended the loop,
                                // and NeedUpdateCheckDate is cleared.
                                nProfile = null;
                                NeedUpdateCheckDate = false;
                                break;
                            }

                            if (nProfile != null)
                            {
                                // Each offered profile's file name is the InfoUrl file stem plus
                                // the extension from GetProfileFileName; one name missing from the
                                // database is enough to report an update.
                                if (nProfile.Any(prf =>
                                    {
                                        string name = Path.GetFileNameWithoutExtension(prf.InfoUrl);
                                        name = GetProfileFileName(name, prf.Version);
                                        return !pdb.IsInstalled(name);
                                    }))
                                {
                                    result = true;
                                    break;
                                }
                            }

                        }
                        pdb.DisConnectDB();
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// 新規プロファイル情報を取得する
        /// </summary>
        /// <returns>新規プロファイル情報群</returns>
        public List<List<DataNewProfileInfo>> GetNewProfile()
        {
            // Returns null when there is no product record or no targets. Otherwise it returns one
            // inner list per target whose query returned non-null, in target order.
            List<List<DataNewProfileInfo>> newPros = null;
            MiwsMethod miwsMethod = new MiwsMethod();
            DataAppInformation appInfo = StartupHelper.GetAppInformation();

            if (appInfo != null)
            {
                // The StartMiws result is ignored here, and query exceptions are not caught, so
                // they reach the caller.
                miwsMethod.StartMiws();

                List<DataMachineInfo> profiles = GetProfileTarget();
                if (profiles != null)
                {
                    // query machine codes
                    string targetOS = "ALL";

                    DateTime final_date = SettingFile.LoadNotifySetting().FinalProfileDate;
                    final_date = final_date.AddDays(1);
                    string finaldate_str = final_date.ToString("yyyyMMdd");


                    newPros = new List<List<DataNewProfileInfo>>();
                    foreach (DataMachineInfo profile in profiles)
                    {
                        List<DataNewProfileInfo> newProfile = new List<DataNewProfileInfo>();
                        newProfile = miwsMethod.GetNewProfile(appInfo.ProductNo, appInfo.RipVersion, appInfo.LocaleId, profile.MachineCode, profile.MachineSubCode, profile.MachineInCode,
                            profile.MachineName, profile.InkCode, profile.InkName, null, targetOS, finaldate_str);

                        if (newProfile != null)
                        {
                            newPros.Add(newProfile);
                        }
                    }
                }
            }

            return newPros;
        }



        private List<DataMachineInfo> GetProfileTarget()
        {
            List<DataMachineInfo> result = null;

            DataNotifySetting notifySetting = SettingFile.LoadNotifySetting();

            // TypeProfile 0 passes false to SearchPrinterInk.GetInfo, 1 and any unlisted value
            // pass true, and 2 takes the saved profile settings whose IsUpdate is set.
            switch (notifySetting.TypeProfile)
            {
                case 0:

                    result = SearchPrinterInk.GetInfo(false);

                    break;
                case 1:
                    result = SearchPrinterInk.GetInfo(true);
                    break;
                case 2:

                    result = SettingFile.LoadProfileSetting().FindAll(a => { return a.IsUpdate; });

                    break;
                default:
                    result = SearchPrinterInk.GetInfo(true);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get profule file name for new profile information.
        /// </summary>
        /// <param name="p_fileName"> Profile file name without extention</param>
        /// <param name="p_version"> Profile file version</param>
        /// <returns>Profile file name with extenion.</returns>
        private string GetProfileFileName(string p_fileName, string p_version)
        {
            string newFileName;
            // The version is compared as a string, not as a number: 3.1 and 3.0 give .icc, while
            // 2.5 gives .cot.
            if (p_version.CompareTo("3.0") >= 0)
            {
                newFileName = p_fileName + ".icc";
            }
            else
            {
                newFileName = p_fileName + ".cot";
            }
            return newFileName;
        }


        /* -------------------- property -------------------- */



        public bool NeedUpdateCheckDate { get; private set; }
    }
}
