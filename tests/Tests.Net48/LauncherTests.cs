using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AppLaunchers;
using Microsoft.CSharp;
using Microsoft.Win32;
using TelriVik.Launcher;
using TelriVikCom.Initialize;
using Xunit;

namespace Tests.Net48
{
    [Collection("TelriVikCom start data")]
    public class LauncherTests
    {
        /// <summary>
        /// A web client folder registered under the -regweb key (as its installer does), the RIP's product information
        /// folder naming the RIP's folder, the launchers' arguments and their log.
        /// </summary>
        private sealed class Install : IDisposable
        {
            public readonly string Root, Client, ProductInfo, Rip, Key;
            public readonly TestAppInitialize Log = new TestAppInitialize();

            public Install()
            {
                Root = Path.Combine(Path.GetTempPath(), "launchers-" + Guid.NewGuid().ToString("N"));
                Client = Path.Combine(Root, "Client");
                ProductInfo = Path.Combine(Root, "GaltenexProducts", "RIP7");
                Rip = Path.Combine(Root, "Rip");
                Directory.CreateDirectory(Path.Combine(Client, "Bin"));
                Directory.CreateDirectory(ProductInfo);
                File.WriteAllText(Path.Combine(ProductInfo, "InstallDir"), Rip);
                Key = Path.GetFileName(Root);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
                {
                    key.SetValue("InstallDir", Client);
                }
                Reset();
                new TestAppInitialize().ArgNativeInitilize("Tests", new[] { "-regrip:RIP7", "-regweb:" + Key, "-miwsmode:Rip", "-productinfo:" + ProductInfo, "-f:Rip.exe" });
                InitData.Instance.LogOutInstance = Log;
            }

            public string Started(string exe)
            {
                return Log.Lines.SingleOrDefault(line => line.Contains(") Start " + exe));
            }

            public void Dispose()
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key);
                Reset();
            }

            private static void Reset()
            {
                InitData data = InitData.Instance;
                data.ArgRegRLP = data.RegRLP = data.ArgRegWeb = data.RegWeb = data.ModeMiws = data.ProductsInfoDirPath = data.ArgBat = data.AppSettingPath = null;
                data.AcsHKLM = true;
            }
        }

        /// <summary>A program made by the test: it writes its working folder and arguments to record.</summary>
        private static void MakeProgram(string exe, string record)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            string code = "class P { static void Main(string[] a) { System.IO.File.WriteAllText(@\"" + record +
                "\", System.Environment.CurrentDirectory + \"\\n\" + string.Join(\"|\", a)); } }";
            CompilerResults made = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe }, code);
            Assert.Empty(made.Errors);
        }

        /// <summary>The arguments that the program made by MakeProgram recorded, once it has run.</summary>
        private static string Recorded(string record)
        {
            for (int i = 0; i < 100 && !File.Exists(record); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(100);
            return File.ReadAllText(record).Split('\n')[1];
        }

        private static string Package(string dir, string name, string updater, string updaterName)
        {
            string content = Path.Combine(dir, name + "-content");
            Directory.CreateDirectory(Path.Combine(content, "Updater"));
            File.Copy(updater, Path.Combine(content, "Updater", updaterName));
            Directory.CreateDirectory(dir);
            ZipFile.CreateFromDirectory(content, Path.Combine(dir, name));
            return Path.Combine(dir, name);
        }

        [Fact]
        public void Start_ProgramMode_LaunchesTheWizard_AndAnUnknownModeNothing()
        {
            using (var install = new Install())
            {
                string record = Path.Combine(install.Root, "record.txt");
                MakeProgram(Path.Combine(install.Client, "Bin", "AppWebcProgram.exe"), record);

                Assert.Equal(0, Program.Main(new[] { "-miwsmode:Program", "-regrip:RIP7", "-regweb:" + install.Key, "-appsettingpath:/a b/ProgramDownloadSetting.xml" }));
                Assert.Equal("-regrip:RIP7|-appsettingpath:/a b/ProgramDownloadSetting.xml", Recorded(record));

                Assert.Equal(1, Program.Main(new[] { "-miwsmode:Other", "-regweb:" + install.Key }));
            }
        }

        [Fact]
        public void Launchers_BuildTheCommandLinesOfTheirPrograms()
        {
            using (var install = new Install())
            {
                Assert.False(new AppNotifyExe().processStart());
                Assert.EndsWith("Start " + install.Client + "/Bin/AppWebcNotify.exe -regrip:RIP7 -regweb:" + install.Key + " -miwsmode:Rip , waits",
                    install.Started(install.Client + "/Bin/AppWebcNotify.exe"));
                Assert.Contains(install.Log.Lines, line => line.StartsWith("AppNotifyExe(AppExecute) Error: Cannot start " + install.Client + "/Bin/AppWebcNotify.exe"));

                install.Log.Lines.Clear();
                InitData.Instance.AcsHKLM = false;
                InitData.Instance.AppSettingPath = "LauncherSetting.xml";
                Assert.True(new AppMcgExe().processStart());
                Assert.EndsWith("-miwsmode:Rip -nhklm -appsettingpath:\"ProgramDownloadSetting.xml\" ",
                    install.Started(Path.GetDirectoryName(Path.GetDirectoryName(typeof(AppSettings).Assembly.Location)) + "/Bin/AppWebcNotify.exe"));
                Assert.EndsWith("unitGaltenexCloudGateway.exe -f:Rip.exe in " + install.Rip + "\\Bin", install.Started(install.Rip));
            }
        }

        private class RipLauncher : AppRIPExe
        {
            public bool Apply()
            {
                return ApplyPendingUpdates();
            }
        }

        private static void StartUpdater()
        {
            AppSettings.Instance.BackupProgramFilePath = (string)AppDomain.CurrentDomain.GetData("backup");
            AppDomain.CurrentDomain.SetData("started", new AppProgramUpExe().processStart());
        }

        [Fact]
        public void PendingUpdate_IsUnpackedBackedUpAndRemoved_AndItsUpdaterStarted()
        {
            using (var install = new Install())
            {
                string downloads = install.Client + "/Download/Program/RIP7";
                Directory.CreateDirectory(downloads);
                File.WriteAllText(Path.Combine(downloads, "20240101.rlarp"), "not a package");
                string record = Path.Combine(install.Root, "record.txt");
                MakeProgram(Path.Combine(install.Root, "updater.exe"), record);
                string package = Package(downloads, "20240201.rlarp", Path.Combine(install.Root, "updater.exe"), "AppWebcUpdate.exe");

                bool applied = false;
                Assert.Single(Dialogs.Run(() => applied = new RipLauncher().Apply()));
                Assert.True(applied);
                Assert.Equal(new[] { package }, Directory.GetFiles(downloads));
                string backup = Directory.GetDirectories(install.Client + "/Backup/Program").Single();
                Assert.True(File.Exists(Path.Combine(backup, "20240101.rlarp")));
                Assert.Equal(package, AppSettings.Instance.DLProgramPath);

                var update = new AppProgramUpExe();
                Assert.True(update.initializeApp());

                // processStart hands the updater the launcher's own path, the entry assembly: it runs where the launcher is one.
                AppDomain launcher = AppDomain.CreateDomain("launcher", null, AppDomain.CurrentDomain.SetupInformation);
                string launcherExe = typeof(AppSettings).Assembly.Location;
                launcher.ExecuteAssembly(launcherExe, new[] { "-regrip:RIP7", "-regweb:" + install.Key });
                launcher.SetData("backup", AppSettings.Instance.BackupProgramFilePath);
                launcher.DoCallBack(StartUpdater);
                Assert.True((bool)launcher.GetData("started"));
                AppDomain.Unload(launcher);
                Assert.Equal("-miwsmode:Rip|-regrip:RIP7|-regweb:" + install.Key + "|-backuppath:" + AppSettings.Instance.BackupProgramFilePath +
                    "|-keyword:miwsupdate|-thispath:" + launcherExe + "|-hide", Recorded(record));

                update.processFinish();
                Assert.False(File.Exists(package));
                Assert.True(File.Exists(AppSettings.Instance.BackupProgramFilePath));
            }
        }

        [Fact]
        public void ProgramUpMulti_RunsTheUpdatersOfTheLauncherSetting_InOrder()
        {
            using (var install = new Install())
            {
                string setting = Path.Combine(install.Root, "LauncherSetting.xml");
                File.WriteAllText(setting, "<LauncherSettingXml><UpdateLaunchCtrls>" +
                    "<UpdateLaunchCtrl><LaunchOrder>2</LaunchOrder><UpdateDir>Notify</UpdateDir><UpdaterName>Setup.exe</UpdaterName><IsWait>true</IsWait></UpdateLaunchCtrl>" +
                    "<UpdateLaunchCtrl><LaunchOrder>1</LaunchOrder><UpdateDir>RIP7</UpdateDir><UpdaterName>Setup.exe</UpdaterName><IsWait>true</IsWait></UpdateLaunchCtrl>" +
                    "</UpdateLaunchCtrls></LauncherSettingXml>");
                InitData.Instance.AppSettingPath = setting;
                string updater = Path.Combine(install.Root, "updater.exe"), record = Path.Combine(install.Root, "record.txt");
                MakeProgram(updater, record);
                var launcher = new AppProgramUpMulti();
                Assert.True(launcher.processStart());
                Assert.DoesNotContain(install.Log.Lines, line => line.Contains(") Start "));

                string notify = Package(install.Client + "/Download/Program/Notify", "1.rlarp", updater, "Setup.exe");
                string rip = Package(install.Client + "/Download/Program/RIP7", "1.rlarp", updater, "Setup.exe");
                Assert.True(launcher.processStart());
                Assert.False(File.Exists(notify) || File.Exists(rip));
                string unzip = Path.Combine(Path.GetTempPath(), "MiwsUnzip");
                Assert.Equal(new[] { unzip + "/RIP7/Updater/Setup.exe  in " + unzip + "/RIP7/Updater, waits", unzip + "/NOTIFY/Updater/Setup.exe  in " + unzip + "/NOTIFY/Updater, waits" },
                    install.Log.Lines.Where(line => line.Contains(") Start ")).Select(line => line.Substring(line.IndexOf(") Start ") + 8)));
                Assert.Equal(unzip + "/NOTIFY/Updater\n", File.ReadAllText(record));
            }
        }

        [Fact]
        public void LicensedOnlyLaunchers_WithoutLicence_StartNothing_WhenTheLicenceProgramEndsUnlicensedOrCannotStart()
        {
            using (var install = new Install())
            {
                string licence = install.Client + "/Bin/AppWebcLicense.exe -regrip:RIP7 -regweb:" + install.Key + " -productinfo:\"" + install.ProductInfo + "\" -miwsmode:";
                string record = Path.Combine(install.Root, "record.txt"), licenceExe = install.Client + "/Bin/AppWebcLicense.exe";
                MakeProgram(licenceExe, record);
                string package = install.Client + "/Download/Program/RIP7/20240201.rlarp";
                Directory.CreateDirectory(Path.GetDirectoryName(package));
                File.WriteAllText(package, "pending");
                AbAppExecute rip = new AppRIPExe();
                Assert.True(rip.initializeApp());
                Assert.False(AppSettings.Instance.CheckLicense);
                Assert.False(rip.processStart());
                Assert.EndsWith(licence + "Rip , waits", install.Started(licence));
                Assert.True(File.Exists(record));
                Assert.Contains("AppRIPExe(processStart) Error: Error : License.", install.Log.Lines);
                Assert.True(File.Exists(package));
                Assert.Null(install.Started(install.Rip));

                File.Delete(licenceExe);

                install.Log.Lines.Clear();
                InitData.Instance.ModeMiws = "SimplePop";
                AbAppExecute simplePop = new SimplePopExe();
                Assert.True(simplePop.initializeApp());
                Assert.False(simplePop.processStart());
                Assert.EndsWith(licence + "SimplePopLicense , waits", install.Started(licence));
                Assert.Null(install.Started(install.Rip));

                install.Log.Lines.Clear();
                string mdc = Path.Combine(install.Root, "unitMDC");
                File.Copy("/bin/sleep", mdc);
                using (Process running = Process.Start(mdc, "30"))
                {
                    AbAppExecute rl7 = new AppRL7Exe();
                    Assert.True(rl7.initializeApp());
                    Assert.False(rl7.processStart());
                    running.Kill();
                }
                Assert.NotNull(install.Started(licence));
                Assert.Contains("AppRL7Exe(processStart) Error: Error : License.", install.Log.Lines);
            }
        }
    }
}
