using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using TelriVikCom.Archive;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.Localize;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Properties.Resource;
using TelriVikCom.XmlParam;
using TelriVikCom.XmlParam.MiwsProxy;
using Xunit;

namespace Tests.Net48
{
    /// <summary>A program's log output (InitData.Instance.LogOutInstance), kept in memory.</summary>
    internal class TestAppInitialize : AbAppInitialize
    {
        public readonly List<string> Lines = new List<string>();
        public override void setModuleName() { m_moduleName = "Tests"; }
        public override void LogOut(int level, string text) { Lines.Add(text); }
    }

    internal static class Dialogs
    {
        /// <summary>Runs the action and closes each dialog it shows; returns the dialogs' captions.</summary>
        public static List<string> Run(Action action)
        {
            var shown = new List<string>();
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        shown.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }
    }

    [Collection("TelriVikCom start data")]
    public class TelriVikComTests
    {
        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "telrivikcom-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void MiwsException_PutsOutByMode()
        {
            var log = new TestAppInitialize();
            InitData.Instance.LogOutInstance = log;

            var logOnly = new MiwsException("Cls(Method)");
            logOnly.SetParameter(MiwsException.OUT_MODE_ERROUT, "log only");
            Assert.Empty(Dialogs.Run(() => logOnly.NtOutwithMode()));

            var warning = new MiwsException("Cls(Warn)");
            warning.SetParameter(MiwsException.OUT_MODE_WARNDIALG, "network down");
            Assert.Equal(new[] { "Warning" }, Dialogs.Run(() => warning.NtOutwithMode()));

            var unexpected = new MiwsException("Cls(Other)");
            unexpected.SetParameter("disk full");
            Assert.Equal(new[] { "Error" }, Dialogs.Run(() => unexpected.NtErrOutWithDialog()));

            Assert.Equal(new[] { "Cls(Method) Error: log only", "Cls(Warn) Warning: network down", "Cls(Other) Error: disk full" }, log.Lines);
        }

        [Fact]
        public void PropLocalize_HoldsEveryCallersKey_AndAnswersAMissingKeyWithItself()
        {
            string[] literals = { "btnNext", "btnBack", "btnCancel", "btnOK", "grpProxyServer", "rbtnUse", "rbtnUnUse", "laAddress", "lbPortNo",
                "cbxAccount", "lbUserName", "lbPasswd", "PRG_FormCaption", "PRG_FormMsg1", "PRG_FormMsg2", "PRG_FormMsg_Install", "RLPShortName",
                "RLPMajorVersion", "CaptionQuestion" };
            string[] messages = { "ECOM:001", "ECOM:002", "WCOM:001", "WCOM:002", "WCOM:003", "WCOM:010", "QCOM:001" };
            Assert.All(literals, key => Assert.NotEqual(key, PropLocalize.propLiteral.getString(key)));
            Assert.All(messages, key => Assert.NotEqual(key, PropLocalize.propMessage.getString(key)));
            Assert.Equal("Initialization failed. (02)", string.Format(PropLocalize.propMessage.getString("ECOM:001"), "02"));
            Assert.Equal("ECOM:999", PropLocalize.propMessage.getString("ECOM:999"));
        }

        [Fact]
        public void ArgNativeInitilize_TakesTheLaunchersArguments()
        {
            var data = InitData.Instance;
            var app = new TestAppInitialize();
            try
            {
                Assert.True(app.ArgNativeInitilize("Tests", new[] { "-regrip:RIP7", "-regweb:WEBC", "-miwsmode:latestdl", "-nhklm",
                    @"-appsettingpath:C:\Setting\ProgramDownloadSetting.xml", @"-productinfo:C:\GaltenexProducts\RIP7", "-f:Rip.exe", "-x" }));
                Assert.Equal("RIP7", data.ArgRegRLP);
                Assert.Equal("RIP7", data.RegRLP);
                Assert.Equal("WEBC", data.RegWeb);
                Assert.Equal("latestdl", data.ModeMiws);
                Assert.False(data.AcsHKLM);
                Assert.Equal(@"C:\Setting\ProgramDownloadSetting.xml", data.AppSettingPath);
                Assert.Equal(@"C:\GaltenexProducts\RIP7", data.ProductsInfoDirPath);
                Assert.Equal("-f:Rip.exe -x", data.ArgBat);
            }
            finally
            {
                data.AcsHKLM = true;
                data.ProductsInfoDirPath = null;
            }
        }

        [Fact]
        public void XmlParamProxy_SavesAndReloads_AndGivesTheProxy()
        {
            string dir = Path.Combine(TempDir(), "Miws");
            var io = new XmlParamIO(dir);
            Assert.False(io.LoadXmlParam<XmlParamProxy>().propUse);

            io.SaveXmlParam(new XmlParamProxy { propUse = true, propAccount = true, propAddress = "proxy.example", propPortNumber = 8080, propUser = "user", propPassword = "pw" }, true);
            XmlParamProxy loaded = io.LoadXmlParam<XmlParamProxy>();
            Assert.True(loaded.propUse && loaded.propAccount);
            Assert.Equal(8080, loaded.propPortNumber);

            var proxy = loaded.GetProxyInfo();
            Assert.Equal(new Uri("http://proxy.example:8080/"), proxy.Address);
            Assert.Equal("pw", proxy.Credentials.GetCredential(proxy.Address, "Basic").Password);
            loaded.propAddress = "bad host";
            Assert.Null(loaded.GetProxyInfo());
        }

        [Fact]
        public void RLArchive_UnpacksAnUpdatePackage()
        {
            string dir = TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "content", "Updater"));
            File.WriteAllText(Path.Combine(dir, "content", "Updater", "AppWebcUpdate.exe"), "updater");
            string package = Path.Combine(dir, "20240101.rlarp");
            ZipFile.CreateFromDirectory(Path.Combine(dir, "content"), package);

            Assert.True(RLArchive.UnCompress_rlarp(package, Path.Combine(dir, "out")));
            Assert.Equal("updater", File.ReadAllText(Path.Combine(dir, "out", "Updater", "AppWebcUpdate.exe")));
            File.WriteAllText(Path.Combine(dir, "broken.rlarp"), "not a package");
            Assert.False(RLArchive.UnCompress_rlarp(Path.Combine(dir, "broken.rlarp"), Path.Combine(dir, "out2")));
        }

        [Fact]
        public void IsLicense_IsFalse_WithoutLicenceData_AndWithCodedData()
        {
            string dir = TempDir();
            InitData.Instance.ProductsInfoDirPath = dir;
            try
            {
                var io = new PropResourceIO();
                Assert.True(io.SetupPropCopyCat());
                Assert.Null(PropResource.propCopyCat.propSerialKey);
                Assert.False(new ConfirmLicense().IsLicense());

                File.WriteAllText(Path.Combine(dir, PropResourceIO.LICENSE_FILE), "[License]\nSerialKey=coded-serial\nPcID=coded-pc\n");
                Assert.True(io.SetupPropCopyCat());
                Assert.Equal("coded-serial", PropResource.propCopyCat.propSerialKey);
                Assert.False(new ConfirmLicense().IsLicense());
            }
            finally
            {
                InitData.Instance.ProductsInfoDirPath = null;
                PropResource.propCopyCat = new CopyCat();
            }
        }
    }
}
