using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using TelriVik.AppWebcInfoNotify;
using TelriVik.AppWebcInfoNotify.Dialog;
using TelriVik.AppWebcInfoNotify.Profile;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Properties.Resource;

namespace AppStartup
{
    /// <summary>
    /// The notifier's start (AppWebcNotify.exe), as the launchers start it (AppNotifyExe). Outside the notify
    /// setting mode it checks for new profiles and downloads them for the profile manager.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            MiwsException mex = new MiwsException("Program(Main)");
            try
            {
                StartupHelper.Init(args);
                mex.NtLogOut(1, "*** Notify exe start. ***");
                if (StartupHelper.IsSettingStart())
                {
                    return;
                }
                // The licence data, as the launchers load it before they read it.
                new PropResourceIO().SetupPropCopyCat();
                CheckProfileUpdate check = new CheckProfileUpdate();
                bool found = check.GetNewProfileAnyUpdate();
                if (found)
                {
                    Application.EnableVisualStyles();
                    DownloadProfiles(check.GetNewProfile());
                }
                else
                {
                    mex.NtLogOut(1, "No new profile.");
                }
                if (check.NeedUpdateCheckDate)
                {
                    DataNotifySetting setting = SettingFile.LoadNotifySetting();
                    setting.FinalProfileDate = DateTime.Today;
                    SettingFile.SaveNotifySetting(setting);
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                StartupHelper.Dispose();
            }
        }

        /// <summary>
        /// Downloads the profiles into the profile download folder (emptied first) with the progress window, and
        /// lists the files in List.txt, where the launchers look for profiles to install. Cancel stops after the
        /// current file and writes no list. Returns the files downloaded.
        /// </summary>
        public static List<string> DownloadProfiles(List<List<DataNewProfileInfo>> profiles)
        {
            MiwsException mex = new MiwsException("Program(DownloadProfiles)");
            List<DataNewProfileInfo> all = profiles.SelectMany(p => p).ToList();
            string dir = StartupHelper.GetProfileDownloadPath();
            if (Directory.Exists(dir))
            {
                StartupHelper.DeleteDirectory(dir);
            }
            Directory.CreateDirectory(dir);
            List<string> files = new List<string>();
            bool stop = false;
            Exception error = null;
            using (FormDownProgress form = new FormDownProgress())
            using (WebClient client = new WebClient())
            using (BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true })
            {
                client.Proxy = StartupHelper.GetWebProxy() ?? client.Proxy;
                client.Credentials = StartupHelper.GetNetworkCredential();
                form.StopDownload += (sender, e) => stop = true;
                worker.DoWork += (sender, e) =>
                {
                    for (int i = 0; i < all.Count && !stop; i++)
                    {
                        Uri url = new Uri(all[i].InfoUrl);
                        string file = dir + Path.GetFileName(url.LocalPath);
                        mex.NtLogOut(1, "New profile " + all[i].Version + ": " + url + " -> " + file);
                        client.DownloadFile(url, file);
                        files.Add(file);
                        worker.ReportProgress((i + 1) * 100 / all.Count);
                    }
                };
                worker.ProgressChanged += (sender, e) => form.ProgressValue = e.ProgressPercentage;
                worker.RunWorkerCompleted += (sender, e) => { error = e.Error; form.EndDownload(); };
                form.Shown += (sender, e) => worker.RunWorkerAsync();
                form.ShowDialog();
            }
            if (error != null)
            {
                mex.SetParameter(MiwsException.OUT_MODE_ERRDIALG, error.Message);
                throw mex;
            }
            if (!stop)
            {
                File.WriteAllLines(StartupHelper.GetProfileDownloadListPath(), files);
            }
            return files;
        }
    }
}
