/*
 * Sets up the client at start-up and then supplies helper values: the console log, the native
 * argument and client layers, setting and download paths built from the install directory, product
 * records read from coded resources and from each listed product folder, the proxy and the
 * basic-auth credential, and recursive folder deletion. Init runs its stages in a fixed order and
 * throws at the first one that fails. The other helpers read shared state from InitData.Instance
 * and log their start and end through a MiwsException tagged with strModuleName. The install
 * directory comes from the HKEY_LOCAL_MACHINE registry when AcsHKLM is set, and otherwise from the
 * parent of the executable's folder. Dispose finalizes the two native layers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;


namespace AppStartup
{
    using TelriVikCom;
    using TelriVikCom.Code;
    using TelriVikCom.Ini;
    using TelriVikCom.Localize;
    using TelriVikCom.MiwsExcept;
    using TelriVikCom.Initialize;
    using TelriVikCom.ConsoleLog;
    using TelriVikCom.ComConst;
    using TelriVikCom.NtComDll;
    using TelriVikCom.NtLogDll;
    using ComConst = TelriVikCom.ComConst;

    using DataAppInformation = TelriVik.AppWebcInfoNotify.DataAppInformation;

    using System.Net;

    using System.IO;	


    using TelriVik.Program;
    using TelriVikCom.RegFile;
    using TelriVikCom.Properties.Resource;

    using TelriVikCom.MiwsCtrl;
    using TelriVikCom.XmlParam.MiwsProxy;

    internal static class StartupHelper
    {
        /// <summary>
        /// Initialize process.
        /// Call at 1st.
        /// </summary>
        /// <param name="args"> Arguments</param>
        /// <exception>If error has occured on initializing process.</exception>
        public static void Init(string[] args)
        {
            // The console log file is set up before any other stage; if SetLogFile returns false,
            // start-up stops with the ECOM:001 message formatted with "console".
            ConsoleSetting consoleSetting = new ConsoleSetting();
            {
                if (!consoleSetting.SetLogFile(ComConst.AbComConst.NT_LOG_ST_NOTIFY))
                {
                    string strMessage = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "console");
                    throw new Exception(strMessage);
                }
            }

            // The initializer gets its module name and is registered as
            // InitData.Instance.LogOutInstance before the argument and client stages run on it.
            S clientInitializer = new S();

            clientInitializer.setModuleName();

            InitData.Instance.LogOutInstance = clientInitializer;

            // To get argement, Must call the following method.
            if (!clientInitializer.ArgNativeInitilize(ComConst.AbComConst.NT_LOG_ST_NOTIFY, args))
            {
                // Each failing stage formats the same ECOM:001 text with a different argument
                // ("console", empty, "02"), and that argument is the only thing that tells the
                // stages apart in the message.
                string strMessage = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "");
                throw new Exception(strMessage);
            }

            // Runs only after the arguments have been read in, so the order of the two native
            // calls is fixed.
            if (!clientInitializer.InitilizeClientApp())
            {
                // can't access to user region files or system files.
                string strMessage = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "02");
                throw new Exception(strMessage);
            }
        }


        /// <summary>
        /// Both public setting-path getters call GetSettingFilePath and differ only in the constant
        /// file name they pass.
        /// </summary>
        public static string GetUpdateSettingFilePath()
        {
            string fullpath = GetSettingFilePath(ComConst.AbComConst.PARAM_NOTIFY_FILE);

            return fullpath;
        }


        public static string GetProfileSettingFilePath()
        {
            string fullpath = GetSettingFilePath(ComConst.AbComConst.PARAM_PROFILE_FILE);
            return fullpath;
        }

        /// <summary>
        /// Resolves the install directory and appends "/Env/" and the file name, so a file F gives
        /// &lt;dir&gt;/Env/F; returns null when p_strParamFile is null, and throws the
        /// MiwsException when the registry read fails.
        /// </summary>
        static string GetSettingFilePath(string p_strParamFile)
        {
            MiwsException miwsException = new MiwsException(strModuleName + "(GetUpdateSettingFilePath)");
            miwsException.NtLogOut(1, "Start--->");
            string exePath = null;

            // When AcsHKLM is set, the directory is the REG_KEY_INSTALLDIR value under the RegWeb
            // key of the REG_LOCAL_MACHINE hive, read into a buffer of REG_MAX_KEY_SIZE
            // characters; any result other than NT_SUCCESS throws.
            if (InitData.Instance.AcsHKLM)
            {
                StringBuilder stRsltPathName = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
                if (NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, ComConst.AbComConst.REG_KEY_INSTALLDIR, stRsltPathName) != ComConst.AbComConst.NT_SUCCESS)
                {
                    string strErrMsg = "Registry value not get.(" + ComConst.AbComConst.REG_KEY_INSTALLDIR + " " + InitData.Instance.RegWeb + ")";
                    miwsException.SetParameter(strErrMsg);
                    throw miwsException;
                }
                exePath = stRsltPathName.ToString();
            }
            else
            {
                // Otherwise the executable's folder is taken and one level is climbed, so an
                // executable in <root>\bin resolves to <root>.
                exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                exePath = Path.GetDirectoryName(exePath);
                exePath = Directory.GetParent(exePath).ToString();
            }

            string strFilePath = null;
            if (p_strParamFile != null) 
                strFilePath = exePath + "/Env/" + p_strParamFile;
            miwsException.NtLogOut(1, "End <---");

            return strFilePath;
        }

        /// <summary>
        /// Get product information of Application.
        /// </summary>
        /// <returns>DataAppInformation</returns>

        public static DataAppInformation GetAppInformation()
        {
            // Builds the main product record from the values held in PropResource.propCopyCat;
            // each one goes through EncryParam2NW with its INI key and comes back in the ref
            // string.
            DataAppInformation appInfo = null;
            string enSerialKey = null;
            string enPcId = null;
            string enLocaleId = null;
            string enProductNo = null;
            string enRipVersion = null;
            string enRipVersionDot = null;

            MiwsException miwsException = new MiwsException(strModuleName + "(GetAppInformation)");
            miwsException.NtLogOut(1, "Start--->");

            CodeCtrl.EncryParam2NW(PropResource.propCopyCat.propSerialKey, ComConst.AbComConst.INI_SERIALKEY, ref enSerialKey);
            CodeCtrl.EncryParam2NW(PropResource.propCopyCat.propPcID, ComConst.AbComConst.INI_PCID, ref enPcId);
            CodeCtrl.EncryParam2NW(PropResource.propCopyCat.propLocaleID, ComConst.AbComConst.INI_LOCALID, ref enLocaleId);
            CodeCtrl.EncryParam2NW(PropResource.propCopyCat.propProductNo, ComConst.AbComConst.INI_PRODUCTNO, ref enProductNo);
            // The dotted version comes from the same propRipVersion resource through
            // ConvertRipVersion(), so RipVersion and RipVersionDot are two forms of one value.
            CodeCtrl.EncryParam2NW(ConvertRipVersion(), ComConst.AbComConst.INI_RIPVERSION, ref enRipVersionDot);           // "0.0.00.00"
            CodeCtrl.EncryParam2NW(PropResource.propCopyCat.propRipVersion, ComConst.AbComConst.INI_RIPVERSION, ref enRipVersion);

            // All six values must be non-empty. If any is null or empty, the method returns null,
            // and GetAppInformations then returns an empty list.
            if (!String.IsNullOrEmpty(enSerialKey) && !String.IsNullOrEmpty(enPcId) && !String.IsNullOrEmpty(enLocaleId) && !String.IsNullOrEmpty(enProductNo) && !String.IsNullOrEmpty(enRipVersion) && !String.IsNullOrEmpty(enRipVersionDot))
            {
               
                miwsException.NtLogOut(1, "DataAppInformation get OK");
                appInfo = new DataAppInformation()
                {
                    LocaleId = enLocaleId,
                    PcId = enPcId,
                    ProductNo = enProductNo,
                    RipVersionDot = enRipVersionDot,
                    RipVersion = enRipVersion,
                    SerialKey = enSerialKey
                };
            }


            miwsException.NtLogOut(1, "End <---");

            return appInfo;
        }

        /// <summary>
        /// Get application informations.
        /// </summary>
        /// <returns>List functional for DataAppInformation class.</returns>

        public static List<DataAppInformation> GetAppInformations()
        {
            // The list holds the main record first, then one record per listed product folder and,
            // where asked, one per direct child folder; it stays empty when the main record is
            // null.
            List<DataAppInformation> dataAppInformations = new List<DataAppInformation>();

            MiwsException miwsException = new MiwsException(strModuleName + "(GetAppInformations)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                DataAppInformation masterAppInfo = GetAppInformation();

                if (masterAppInfo != null)
                {
                    dataAppInformations.Add(masterAppInfo);

                    if (InitData.Instance.AppSettingPath != null)
                    {
                        string appSettingPath = InitData.Instance.AppSettingPath;

                        // A setting path that does not exist as given is retried relative to the
                        // executable's folder. If that also fails, the method returns null rather
                        // than the list that already holds the main record.
                        if (!System.IO.File.Exists(appSettingPath))
                        {

                            string strExecPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                            appSettingPath = Path.GetDirectoryName(strExecPath) + "\\" + appSettingPath;

                            if (!System.IO.File.Exists(appSettingPath))
                                return null;
                        }

                        // The product XML is loaded into dsx, and its ProductInfos list drives the
                        // loop below.
                        DownloadSettingXml dsx = new DownloadSettingXml();
                        XmlIO_ProductInfo xmlFile = new XmlIO_ProductInfo();

                        xmlFile.LoadXml(appSettingPath, dsx);

                        foreach (var item in dsx.ProductInfos)
                        {
                            string installPath = item.InstallDir;
                            if (!System.IO.Directory.Exists(installPath))
                            {
                                // An install directory that does not exist as given is treated as
                                // relative to GaltenexProductsPath.
                                installPath = InitData.Instance.GaltenexProductsPath + "\\" + installPath;
                            }


                            // A record read from a folder carries only ProductNo and the two
                            // version forms, so LocaleId, PcId and SerialKey are copied from the
                            // main record.
                            DataAppInformation appInfo = GetAppInformation(installPath);

                            if (appInfo != null)
                            {
                                appInfo.LocaleId = masterAppInfo.LocaleId;
                                appInfo.PcId = masterAppInfo.PcId;
                                appInfo.SerialKey = masterAppInfo.SerialKey;
                                dataAppInformations.Add(appInfo);
                            }

                            // Only the immediate child folders are scanned, not deeper levels, and
                            // each child that yields a record is added in the same way.
                            if (item.IsSearchSubDir && System.IO.Directory.Exists(installPath))
                            {
                                string[] pathChildren = System.IO.Directory.GetDirectories(installPath);
                                foreach (var child in pathChildren)
                                {
                                    DataAppInformation appInfoChild = GetAppInformation(child);
                                    if (appInfoChild != null)
                                    {
                                        appInfoChild.LocaleId = masterAppInfo.LocaleId;
                                        appInfoChild.PcId = masterAppInfo.PcId;
                                        appInfoChild.SerialKey = masterAppInfo.SerialKey;
                                        dataAppInformations.Add(appInfoChild);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (MiwsException mie)
            {
                // A MiwsException is rethrown as a plain Exception that carries only its message,
                // so callers receive an Exception, not a MiwsException.
                throw new Exception(mie.Message);

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The end line is logged on every exit, including the early null return and
                // exceptions.
                miwsException.NtLogOut(1, "End <---");
            }

            return dataAppInformations;
        }

        /// <summary>
        /// Reads the product code and the version from two one-line files inside strAppPath, named
        /// by REG_KEY_PRODUCTCODE and REG_KEY_RIP_VERSION, using UTF-8 without a byte-order mark.
        /// </summary>
        private static DataAppInformation GetAppInformation(string strAppPath)
        {
            DataAppInformation appInfo = new DataAppInformation();

            try
            {
                RegFileAccess regAccess = new RegFileAccess();

                System.Text.UTF8Encoding utf = new System.Text.UTF8Encoding(false);

                string strProductCode = "";
                string strRipVer = "";
                regAccess.Read1Line(strAppPath + "\\" + ComConst.AbComConst.REG_KEY_PRODUCTCODE, utf, out strProductCode);
                regAccess.Read1Line(strAppPath + "\\" + ComConst.AbComConst.REG_KEY_RIP_VERSION, utf, out strRipVer);

                // If either read leaves its value null, the folder yields no record and null is
                // returned.
                if (strProductCode != null && strRipVer != null)
                {

                    string convertedRipVer = ConvertRipVersion(strRipVer);
                    string encConvertedRipVer = "";
                    CodeCtrl.CodeString(true, ComConst.AbComConst.CODE_FLG1_NW, convertedRipVer, out encConvertedRipVer);
                    appInfo.RipVersionDot = encConvertedRipVer;


                    CodeCtrl.CodeString(true, ComConst.AbComConst.CODE_FLG1_NW, strProductCode, out encConvertedRipVer);
                    appInfo.ProductNo = encConvertedRipVer;

                    CodeCtrl.CodeString(true, ComConst.AbComConst.CODE_FLG1_NW, strRipVer, out encConvertedRipVer);
                    appInfo.RipVersion = encConvertedRipVer;
                }
                else
                {
                    return null;
                }
            }
            catch (MiwsException mie)
            {
                throw new Exception(mie.Message);

            }
            catch (Exception e)
            {
                throw e;
            }

            return appInfo;
        }

        /// <summary>
        /// Decodes the propRipVersion resource with CODE_FLG3_PARAM, adds the dots with the
        /// overload below, and codes the result again with the same flag; returns null when
        /// decoding fails.
        /// </summary>
        private static String ConvertRipVersion()
        {
            string plainText = null;
            string convertedVersion = null;
            string encodedVersion = null;

            MiwsException miwsException = new MiwsException(strModuleName + "(ConvertRipVersion)");
            miwsException.NtLogOut(1, "Start--->");

            if (CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propRipVersion, out plainText))
            {
                convertedVersion = ConvertRipVersion(plainText);

            }

            // When the decoded text has neither 6 nor 7 characters, the overload returns an empty
            // string rather than null, so that empty string is what gets coded.
            if (convertedVersion != null)
            {
                CodeCtrl.CodeString(true, ComConst.AbComConst.CODE_FLG3_PARAM, convertedVersion, out encodedVersion);
            }

            miwsException.NtLogOut(1, "End <---");

            return encodedVersion;
        }


        private static String ConvertRipVersion(String strRipVersion)
        {
            String strRipVersionDot = "";
            if (strRipVersion.Length == 6)
            {
                String strMajorVersion = strRipVersion.Substring(0, 1);
                String strMinorVersion = strRipVersion.Substring(1, 1);
                String strSubMinorVersion = strRipVersion.Substring(2, 2);
                String strUpdate = strRipVersion.Substring(4, 2);

                strRipVersionDot = string.Format("{0}.{1}.{2}.{3}", strMajorVersion, strMinorVersion, strSubMinorVersion, strUpdate);

            }
            else if (strRipVersion.Length == 7)
            {
                String strMajorVersion = strRipVersion.Substring(0, 1);
                String strMinorVersion = strRipVersion.Substring(1, 2);
                String strSubMinorVersion = strRipVersion.Substring(3, 2);
                String strUpdate = strRipVersion.Substring(5, 2);

                strRipVersionDot = string.Format("{0}.{1}.{2}.{3}", strMajorVersion, strMinorVersion, strSubMinorVersion, strUpdate);

            }

            return strRipVersionDot;
        }


        /// <summary>
        /// Returns null when proxyInfo.propUse is false. When proxy use is on but GetProxyInfo
        /// returns null, the MiwsException is thrown in OUT_MODE_ERROUT mode.
        /// </summary>
        public static WebProxy GetWebProxy()
        {
            MiwsException miwsException = new MiwsException(strModuleName + "(GetWebProxy)");
            miwsException.NtLogOut(1, "Start--->");
            WebProxy webProxy = null;

            // ParamProxyInstance is used without a null check, so InitData.Instance must hold it
            // before this is called.
            XmlParamProxy proxyInfo = InitData.Instance.ParamProxyInstance;

            if (proxyInfo.propUse)
            {
                WebProxy prxData = proxyInfo.GetProxyInfo();
                if (prxData == null)
                {
                    miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Can not get proxy server info.");
                    throw miwsException;
                }
                webProxy = prxData;

            }

            miwsException.NtLogOut(1, "End <---");
            return webProxy;

        }

        /// <summary>
        /// Get proxy information.
        /// </summary>
        /// <returns> xmlParamProxy</returns>
        public static XmlParamProxy GetXmkParamProxy()
        {
            return InitData.Instance.ParamProxyInstance;
        }


        /// <summary>
        /// Dispose.
        /// </summary>
        public static void Dispose()
        {
            // Finalizes the NtComDllCtrl layer first and the NtLogDllCtrl layer last.
            NtComDllCtrl.NtWebClientCom_Finalize();
            NtLogDllCtrl.NtWebClientLog_Finalize();
        }

        /// <summary>
        /// Get Basic authenticaion information from Resource File.
        /// </summary>
        /// <returns>NetworkCredential info</returns>
        public static NetworkCredential GetNetworkCredential()
        {
            MiwsException miwsException = new MiwsException(strModuleName + "(GetNetworkCredential)");
            miwsException.NtLogOut(1, "Start--->");
            string user = null;
            string password = null;
            NetworkCredential networkCredential = null;

            // The user name and the password are each kept as two constant halves that are joined
            // and then decoded with CODE_FLG3_PARAM. The password is decoded only if the user
            // decode succeeded, and null is returned if either decode fails.
            bool result = CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG3_PARAM, (ComConst.AbComConst.BASE_AUTH_USER1 + ComConst.AbComConst.BASE_AUTH_USER2), out user);
            if (result)
            {
                result = CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG3_PARAM, (ComConst.AbComConst.BASE_AUTH_PASSWD1 + ComConst.AbComConst.BASE_AUTH_PASSWD2), out password);
                if (result)
                {
                    networkCredential = new NetworkCredential(user, password);
                }
            }

            miwsException.NtLogOut(1, "End <---");
            return networkCredential;
        }

        public static string GetProfileDownloadPath()
        {
            string path = null;
            // The result ends in a separator, so callers can append file names directly.
            path = GetFileDownloadBasePath() + ComConst.AbComConst.DOWNLOAD_FOLDER_PROFILE + ComConst.AbComConst.TEMP_FOLDER + "/";
            return path;
        }

        /// <summary>
        /// Joins the base path, the profile download folder constant and the PROFILE_INSTALL_LIST
        /// file name.
        /// </summary>
        public static string GetProfileDownloadListPath()
        {
            string path = null;

            path = GetFileDownloadBasePath() + ComConst.AbComConst.DOWNLOAD_FOLDER_PROFILE + "/" + ComConst.AbComConst.PROFILE_INSTALL_LIST;

            return path;
        }

        /// <summary>
        /// Unlike the profile path, which ends in a forward slash, this path ends in a backslash.
        /// </summary>
        public static string GetProgramDownloadPath()
        {
            return GetFileDownloadBasePath() + ComConst.AbComConst.DOWNLOAD_FOLDER_PROGRAM + "\\";
        }

        /// <summary>
        /// ダウンロードファイルを一時的に保管するフォルダのトップパスを取得します。
        /// </summary>
        /// <exception></exception>
        /// <returns>ファイルダウンロード先フォルダトップパス</returns>
        private static string GetFileDownloadBasePath()
        {
            // Resolves the same install directory as GetSettingFilePath, but raises a registry
            // failure in OUT_MODE_ERROUT mode and returns the directory itself, with nothing
            // appended.
            MiwsException miwsException = new MiwsException(strModuleName + "(GetFileDownloadBasePath)");
            miwsException.NtLogOut(1, "Start--->");
            string exePath = null;

            if (InitData.Instance.AcsHKLM)
            {
                StringBuilder stRsltPathName = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
                if (NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, ComConst.AbComConst.REG_KEY_INSTALLDIR, stRsltPathName) != ComConst.AbComConst.NT_SUCCESS)
                {
                    string strErrMsg = "Registry value not get.(" + ComConst.AbComConst.REG_KEY_INSTALLDIR + " " + InitData.Instance.RegWeb + ")";
                    miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, strErrMsg);
                    throw miwsException;
                }
                exePath = stRsltPathName.ToString();
            }
            else
            {
                exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                exePath = Path.GetDirectoryName(exePath);
                exePath = Directory.GetParent(exePath).ToString();
            }

            miwsException.NtLogOut(1, "End <---");

            return exePath;
        }

        /// <summary>
        /// Deletes a folder tree even when files or folders in it are marked read-only.
        /// </summary>
        public static void DeleteDirectory(string stDirPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(stDirPath);
            DeleteDirectory(directoryInfo);
        }

        private static void DeleteDirectory(DirectoryInfo directoryInfo)
        {
            foreach (var fi in directoryInfo.GetFiles())
            {
                // Read-only files are reset to Normal first, because DirectoryInfo.Delete(true)
                // fails on read-only files.
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fi.Attributes = FileAttributes.Normal;
                }
            }
            // Subfolders are handled depth-first, so every read-only file below is cleared before
            // any Delete reaches it.
            foreach (var di in directoryInfo.GetDirectories())
            {
                DeleteDirectory(di);
            }
            if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Setting Directory as the only attribute clears ReadOnly together with any other
                // flags on the folder.
                directoryInfo.Attributes = FileAttributes.Directory;
            }
            directoryInfo.Delete(true);
        }


        /// <summary>
        /// Whether the module was started in notify setting mode.
        /// </summary>
        /// <returns>Flag need show Notify Setting Dialog.</returns>
        internal static bool IsSettingStart()
        {
            MiwsException miwsException = new MiwsException(strModuleName + "(IsSettingStart)");
            miwsException.NtLogOut(1, "Start--->");

            // Returns true only when InitData.Instance.ModeMiws equals MODE_NOTIFYSETTING; a null
            // or empty mode gives false.
            bool result = false;
            string moduleMode = InitData.Instance.ModeMiws;
            if (!String.IsNullOrEmpty(moduleMode))
            {
                miwsException.NtLogOut(1, moduleMode.ToString());
                if (moduleMode == ComConst.AbComConst.MODE_NOTIFYSETTING)
                {
                    result = true;
                }
            }
            miwsException.NtLogOut(1, "End--->");
            return result;
        }

        /// <summary>
        /// Starting module anem.
        /// </summary>

        private static string strModuleName = "AppClientCom";

    }
}
