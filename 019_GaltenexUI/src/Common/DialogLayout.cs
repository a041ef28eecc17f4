using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// The plain layout of the settings dialogs built in code: a fixed dialog, controls placed by position, OK and Cancel
    /// at the bottom right.
    /// </summary>
    internal static class DialogLayout
    {
        internal static void Setup(Form form, string title, int width, int height)
        {
            form.Text = title;
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowIcon = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.BackColor = SystemColors.Window;
        }

        internal static T Add<T>(Form form, T control, int x, int y, int width, string text = null) where T : Control
        {
            control.Location = new Point(x, y);
            control.Width = width;
            if (text != null)
            {
                control.Text = text;
            }
            form.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// A label with the text box beside it.
        /// </summary>
        internal static TextBox AddField(Form form, string label, int y, string text)
        {
            Add(form, new Label { AutoSize = true }, 12, y + 3, 130, label);
            return Add(form, new TextBox(), 150, y, form.ClientSize.Width - 162, text);
        }

        /// <summary>
        /// OK and Cancel: OK closes the dialog with OK when <paramref name="ok"/> (the dialog's check and save) answers true;
        /// Cancel closes it with Cancel and saves nothing. Without a Cancel text, OK alone.
        /// </summary>
        internal static Button AddButtons(Form form, Func<bool> ok, string okText = "OK", string cancelText = "Cancel")
        {
            int y = form.ClientSize.Height - 40, right = form.ClientSize.Width - 12;
            var okButton = Add(form, new Button { Height = 28 }, right - (cancelText == null ? 96 : 198), y, 96, okText);
            okButton.Click += (s, e) =>
            {
                if (ok())
                {
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            };
            form.AcceptButton = okButton;
            if (cancelText != null)
            {
                // Close() as well: a dialog opened with Show() (Device settings from the hub) is not closed by DialogResult.
                Button cancelButton = Add(form, new Button { Height = 28, DialogResult = DialogResult.Cancel }, right - 96, y, 96, cancelText);
                cancelButton.Click += (s, e) => form.Close();
                form.CancelButton = cancelButton;
            }
            return okButton;
        }
    }
}
