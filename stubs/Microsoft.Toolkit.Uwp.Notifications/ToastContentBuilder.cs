// Stand-in for Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder and ToastButton
// (the Windows toast centre): only the members unitToastNotifier calls. Show() writes the
// toast to standard output, where the user who started the program reads it.
using System;
using System.Collections.Generic;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public class ToastButton
    {
        internal readonly string Content;
        internal readonly string Arguments;

        public ToastButton(string content, string arguments)
        {
            Content = content;
            Arguments = arguments;
        }
    }

    public class ToastContentBuilder
    {
        private readonly List<string> arguments = new List<string>();
        private readonly List<string> texts = new List<string>();
        private readonly List<ToastButton> buttons = new List<ToastButton>();

        public ToastContentBuilder AddArgument(string key)
        {
            arguments.Add(key);
            return this;
        }

        public ToastContentBuilder AddText(string text)
        {
            texts.Add(text);
            return this;
        }

        public ToastContentBuilder AddButton(ToastButton button)
        {
            buttons.Add(button);
            return this;
        }

        /// <summary>
        /// A click on the toast starts the program again with
        /// "-ToastActivated:&lt;argument&gt;" (see ToastNotificationManagerCompat).
        /// </summary>
        public void Show()
        {
            Console.WriteLine("[Toast] argument: " + string.Join(";", arguments));
            foreach (var text in texts)
            {
                Console.WriteLine("  " + text);
            }
            foreach (var button in buttons)
            {
                Console.WriteLine("  [" + button.Content + "] argument: " + button.Arguments);
            }
            Console.Out.Flush();
        }
    }
}
