// Stand-in for Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat and
// ToastNotificationActivatedEventArgsCompat (activation by the Windows toast centre): only
// the members unitToastNotifier calls. Windows starts the program again when its toast is
// clicked; here that start is made by hand with "-ToastActivated:<argument>" on the command
// line, and the first handler to subscribe makes OnActivated fire once, on another thread.
using System;
using System.Linq;
using System.Threading;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public class ToastNotificationActivatedEventArgsCompat
    {
        public string Argument { get; internal set; }
    }

    public static class ToastNotificationManagerCompat
    {
        private const string ActivatedOption = "-ToastActivated:";

        private static Action<ToastNotificationActivatedEventArgsCompat> handlers;

        private static string pendingArgument = Environment.GetCommandLineArgs()
            .Where(a => a.StartsWith(ActivatedOption)).Select(a => a.Substring(ActivatedOption.Length)).FirstOrDefault();

        public static event Action<ToastNotificationActivatedEventArgsCompat> OnActivated
        {
            add
            {
                handlers += value;
                var argument = Interlocked.Exchange(ref pendingArgument, null);
                if (argument != null)
                {
                    var e = new ToastNotificationActivatedEventArgsCompat { Argument = argument };
                    ThreadPool.QueueUserWorkItem(_ => handlers?.Invoke(e));
                }
            }
            remove { handlers -= value; }
        }
    }
}
