/*
 * Shows one Windows toast notification chosen by a string-keyed argument dictionary. Main starts
 * the WinForms message loop on BackgroundForm, which builds the dictionary and passes it to
 * NotificationFactory. The factory reads "NotifyType" and creates one of four NotificationBase
 * subclasses, and each constructor pulls its own keys from the same dictionary. NotifyCreate then
 * builds and shows the toast with ToastContentBuilder. The argument strings it attaches
 * ("APIError", "upload", "update:<page>") are what BackgroundForm's activation handler splits on
 * ':' and switches on when the toast is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using unitToastNotifier;

namespace Notifications
{
    static class Program
    {
        /// <summary>
        /// WinForms needs the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the form closes or Application.Exit is called; the form does all the
            // work in its constructor and Load handler.
            Application.Run(new BackgroundForm());
        }
    }

    /// <summary>
    /// Subclass constructors overwrite these fields with the results of TryGetValue, which are null
    /// when a key is missing, so the empty-string initializers do not survive a missing key.
    /// </summary>
    abstract class NotificationBase
    {
        protected string title = string.Empty;
        protected string message = string.Empty;
        public abstract void NotifyCreate();
    }

    class NotificationFactory
    {
        public NotificationFactory()
        {
        }

        /// <summary>
        /// Returns null when args is null, has no "NotifyType" key, or holds an unrecognised type;
        /// the match is case-sensitive, so "update" yields null while "Update" does not.
        /// </summary>
        public NotificationBase CreateInstance(Dictionary<string, string> args)
        {
            if (args == null) return null;

            NotificationBase assertion;

            string notifyType;
            if (!args.TryGetValue("NotifyType", out notifyType)) return null;

            switch (notifyType)
            {
                case "Update":
                    assertion = new UpdateNotification(args);
                    break;
                case "TextOnly":
                    assertion = new TextOnlyNotification(args);
                    break;
                case "Upload":
                    assertion = new UploadNotification(args);
                    break;
                case "APIError":
                    assertion = new ApiErrorNotification(args);
                    break;
                default:
                    assertion = null;
                    break;
            }

            return assertion;
        }
    }

    /// <summary>
    /// The toast body and its single button both carry the argument "APIError", so a click on
    /// either reaches the same case in BackgroundForm's handler.
    /// </summary>
    class ApiErrorNotification : NotificationBase
    {
        string buttonMessage = string.Empty;
        /// <summary>
        /// Missing "Title", "Message" or "Button1Msg" keys leave the matching field null.
        /// </summary>
        public ApiErrorNotification(Dictionary<string, string> args)
        {
            string titleText;
            args.TryGetValue("Title", out titleText);
            string messageText;
            args.TryGetValue("Message", out messageText);
            string buttonText;
            args.TryGetValue("Button1Msg", out buttonText);

            this.title = titleText;
            this.message = messageText;
            buttonMessage = buttonText;
        }

        public override void NotifyCreate()
        {
            try
            {
                new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder().AddArgument("APIError")
                    .AddText(this.title).AddText(this.message)
                    .AddButton(new Microsoft.Toolkit.Uwp.Notifications.ToastButton(buttonMessage, "APIError"))
                    .Show();
                // The handler is removed before it is added so that calling NotifyCreate again on
                // the same instance does not register it twice; removing a handler that is not
                // registered does nothing.
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated -= OnToastActivated;
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the toast is only logged, so the caller
                // cannot tell whether a toast appeared.
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
        }

        private void OnToastActivated(Microsoft.Toolkit.Uwp.Notifications.ToastNotificationActivatedEventArgsCompat toastArgs)
        {
        }
    }

    /// <summary>
    /// Uses the lowercase argument "upload", which is the exact case BackgroundForm's handler
    /// compares against.
    /// </summary>
    class UploadNotification : NotificationBase
    {
        string buttonMessage = string.Empty;
        public UploadNotification(Dictionary<string, string> args)
        {
            string titleText;
            args.TryGetValue("Title", out titleText);
            string messageText;
            args.TryGetValue("Message", out messageText);
            string buttonText;
            args.TryGetValue("Button1Msg", out buttonText);

            this.title = titleText;
            this.message = messageText;
            buttonMessage = buttonText;
        }

        public override void NotifyCreate()
        {
            try
            {
                new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder().AddArgument("upload")
                    .AddText(this.title).AddText(this.message)
                    .AddButton(new Microsoft.Toolkit.Uwp.Notifications.ToastButton(buttonMessage, "upload"))
                    .Show();
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated -= OnToastActivated;
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
        }

        private void OnToastActivated(Microsoft.Toolkit.Uwp.Notifications.ToastNotificationActivatedEventArgsCompat toastArgs)
        {
        }
    }

    /// <summary>
    /// Adds no argument and no button; it shows just the title and message text.
    /// </summary>
    class TextOnlyNotification : NotificationBase
    {
        public TextOnlyNotification(Dictionary<string, string> args)
        {
            string titleText;
            args.TryGetValue("Title", out titleText);
            string messageText;
            args.TryGetValue("Message", out messageText);

            this.title = titleText;
            this.message = messageText;
        }

        public override void NotifyCreate()
        {
            try
            {
                new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
                    .AddText(this.title).AddText(this.message)
                    .Show();
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated -= OnToastActivated;
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
        }

        private void OnToastActivated(Microsoft.Toolkit.Uwp.Notifications.ToastNotificationActivatedEventArgsCompat toastArgs)
        {
        }
    }

    /// <summary>
    /// The download page is carried inside the toast argument after "update:". Because the page
    /// text can itself contain ':', the receiver joins every segment after the first. For example,
    /// "update:a:b" becomes "a:b".
    /// </summary>
    class UpdateNotification : NotificationBase
    {
        string buttonMessage = string.Empty;
        string downloadPageUrl = string.Empty;
        public UpdateNotification(Dictionary<string, string> args)
        {
            string titleText;
            args.TryGetValue("Title", out titleText);
            string messageText;
            args.TryGetValue("Message", out messageText);
            string buttonText;
            args.TryGetValue("Button1Msg", out buttonText);
            string downloadPage;
            args.TryGetValue("DownloadPage", out downloadPage);

            this.title = titleText;
            this.message = messageText;
            this.buttonMessage = buttonText;
            this.downloadPageUrl = downloadPage;
        }

        public override void NotifyCreate()
        {
            try
            {
                // If "DownloadPage" was absent, downloadPageUrl is null and the argument is just
                // "update:". The receiver then gets an empty page string, and OpenDownloadPage
                // returns without doing anything.
                new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
                    .AddArgument("update:" + downloadPageUrl)
                    .AddText(this.title).AddText(this.message)
                    .AddButton(new Microsoft.Toolkit.Uwp.Notifications.ToastButton(this.buttonMessage,
                    "update:" + downloadPageUrl))
                    .Show();
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated -= OnToastActivated;
                Microsoft.Toolkit.Uwp.Notifications.ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
        }

        private void OnToastActivated(Microsoft.Toolkit.Uwp.Notifications.ToastNotificationActivatedEventArgsCompat toastArgs)
        {

        }
    }
}
