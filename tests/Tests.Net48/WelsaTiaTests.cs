using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using WelsaTia;
using Xunit;

namespace Tests.Net48
{
    public class WelsaTiaTests
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "welsatia-" + Guid.NewGuid().ToString("N"));

        public WelsaTiaTests()
        {
            Environment.SetEnvironmentVariable("WELSATIA_SYSTEM_ROOT", root);
        }

        private string InfoDir(string key) => Path.Combine(root, "GaltenexProducts", key);
        private string JsonPath(string key) => Path.Combine(root, "GaltenexProducts", "RALTENIAHub", key, key + ".json");

        private void WriteInfo(string key, string version)
        {
            Directory.CreateDirectory(InfoDir(key));
            File.WriteAllText(Path.Combine(InfoDir(key), "ProductCode"), "0042\r\n");
            File.WriteAllText(Path.Combine(InfoDir(key), "Version"), version);
            File.WriteAllText(Path.Combine(InfoDir(key), "InstallDir"), @"C:\Program Files\Galtenex\App");
            File.WriteAllText(Path.Combine(InfoDir(key), "ProductName"), "App Product");
        }

        private int RunExe(params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelsaTia.exe") + "\" " + string.Join(" ", args)) { UseShellExecute = false, RedirectStandardError = true };
            psi.EnvironmentVariables["WELSATIA_SYSTEM_ROOT"] = root;
            using var p = Process.Start(psi);
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0 || p.ExitCode == 255, err);
            return p.ExitCode == 255 ? -1 : p.ExitCode;
        }

        [Fact]
        public void CreateUpdateAndDeleteTheProductFile()
        {
            WriteInfo("APP", "1.0.0");
            Program.RunApplication(new[] { "-p:APP", "-m:c", @"-u:\\srv\share\\uninst", @"-e:C:\\App\\app.lnk", "-q" });
            var created = JObject.Parse(File.ReadAllText(JsonPath("APP")));
            Assert.Equal("App Product", (string)created["ProductInfo"]["Name"]);
            Assert.Equal("0042", (string)created["ProductInfo"]["Code"]);
            Assert.Equal(@"\\srv\share\uninst", (string)created["PathInfo"]["UnInstallFolder"]);
            Assert.Equal(@"C:\App\app.lnk", (string)created["PathInfo"]["LaunchFile"]);

            // Update keeps the create date, name and code and takes the new version.
            File.WriteAllText(Path.Combine(InfoDir("APP"), "ProductName"), "Renamed");
            File.WriteAllText(Path.Combine(InfoDir("APP"), "Version"), "2.0.0");
            Program.RunApplication(new[] { "-p:APP", "-m:u", "-q" });
            var updated = JObject.Parse(File.ReadAllText(JsonPath("APP")));
            Assert.Equal((string)created["CommonInfo"]["CreateDate"], (string)updated["CommonInfo"]["CreateDate"]);
            Assert.Equal("App Product", (string)updated["ProductInfo"]["Name"]);
            Assert.Equal("0042", (string)updated["ProductInfo"]["Code"]);
            Assert.Equal("2.0.0", (string)updated["ProductInfo"]["Version"]);

            Program.RunApplication(new[] { "-p:APP", "-m:d", "-q" });
            Assert.False(File.Exists(JsonPath("APP")));
        }

        [Fact]
        public void ErrorPathsExitWithMinusOne()
        {
            // E001: unknown mode; E004: no product info files; E002: update of a missing file.
            Assert.Equal(-1, RunExe("-p:APP", "-m:x", "-q"));
            Assert.Equal(-1, RunExe("-p:NOINFO", "-m:c", "-u:U", "-e:E", "-q"));
            Assert.False(File.Exists(JsonPath("NOINFO")));
            WriteInfo("APP", "1.0.0");
            Assert.Equal(-1, RunExe("-p:APP", "-m:u", "-q"));
            Assert.Equal(0, RunExe("-p:APP", "-m:c", "-u:U", "-e:E", "-q"));
            Assert.True(File.Exists(JsonPath("APP")));
        }
    }
}
