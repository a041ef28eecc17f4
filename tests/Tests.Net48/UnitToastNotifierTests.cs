using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Notifications;
using Xunit;

namespace Tests.Net48
{
    public class UnitToastNotifierTests
    {
        [Theory]
        [InlineData("Update", "update:https://example.com/dl", true)]
        [InlineData("Upload", "upload", true)]
        [InlineData("APIError", "APIError", true)]
        [InlineData("TextOnly", "", false)]
        public void EachTypeShowsItsToast(string type, string argument, bool hasButton)
        {
            var args = new Dictionary<string, string>
            {
                ["NotifyType"] = type, ["Title"] = "Title", ["Message"] = "Message", ["Button1Msg"] = "Button", ["DownloadPage"] = "https://example.com/dl",
            };
            var shown = new StringWriter();
            var console = Console.Out;
            Console.SetOut(shown);
            try
            {
                new NotificationFactory().CreateInstance(args).NotifyCreate();
            }
            finally
            {
                Console.SetOut(console);
            }
            var expected = new List<string> { "[Toast] argument: " + argument, "  Title", "  Message" };
            if (hasButton) expected.Add("  [Button] argument: " + argument);
            Assert.Equal(string.Join(Environment.NewLine, expected) + Environment.NewLine, shown.ToString());
        }

        // A click starts the program again with the toast's argument; its handler opens the target and
        // closes. Mono cannot open the targets here, and its process log names what was started.
        // The other options check the start: fewer than 3 options or an unknown -nt shows nothing.
        [Theory]
        [InlineData("-ToastActivated:update:https://example.com/dl?a=1", "https://example.com/dl?a=1")]
        [InlineData("-nt:Update -t:T -ToastActivated:upload", @"/RALTENIAUp/Resources/CloudSettings.lnk")]
        [InlineData("-nt:Bogus -t:T -m:M -ToastActivated:APIError", @"/RALTENIAUp/Resources/OpenRALTENIAUp.lnk")]
        public void AClickOpensTheTargetOfItsToast(string args, string target)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "unitToastNotifier.exe");
            var psi = new ProcessStartInfo("xvfb-run", "-a mono \"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["MONO_LOG_LEVEL"] = "debug";
            psi.EnvironmentVariables["MONO_LOG_MASK"] = "io-layer-process";
            using var p = Process.Start(psi);
            bool exited = p.WaitForExit(60000);
            if (!exited) p.Kill();
            Assert.True(exited);
            string stdout = p.StandardOutput.ReadToEnd();
            Assert.DoesNotContain("[Toast]", stdout);
            Assert.Contains("Couldn't find executable " + target, stdout + p.StandardError.ReadToEnd());
        }
    }
}
