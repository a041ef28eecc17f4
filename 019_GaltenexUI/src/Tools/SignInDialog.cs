using System;
using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;
using MainCtrl;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// Sign-in to the cloud with mail address and password. As for a sign-in from the hub, the consent comes first; a
    /// successful sign-in turns uploading on. Sign in stays disabled while either box is empty.
    /// </summary>
    public class SignInDialog : Form
    {
        internal readonly TextBox textBoxMailAddress;
        internal readonly TextBox textBoxPassword;
        internal readonly Button buttonSignIn;

        public SignInDialog()
        {
            DialogLayout.Setup(this, "Sign in", 420, 130);
            textBoxMailAddress = DialogLayout.AddField(this, "Mail address", 12, "");
            textBoxPassword = DialogLayout.AddField(this, "Password", 44, "");
            textBoxPassword.UseSystemPasswordChar = true;
            buttonSignIn = DialogLayout.AddButtons(this, SignIn, "Sign in");
            EventHandler changed = (s, e) => buttonSignIn.Enabled = textBoxMailAddress.Text.Length > 0 && textBoxPassword.Text.Length > 0;
            textBoxMailAddress.TextChanged += changed;
            textBoxPassword.TextChanged += changed;
            changed(null, null);
        }

        private bool SignIn()
        {
            if (!CloudSettings.Instance.ConsentFormAgreed)
            {
                if (new ConsentFormDialog(true).ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                CloudSettings.Instance.ConsentFormAgreed = true;
                CloudSettings.Instance.SaveFile();
            }

            if (!CloudAuthenticationManager.GetInstance().TrySignIn(textBoxMailAddress.Text, textBoxPassword.Text, true))
            {
                MessageBox.Show(this, "Sign-in failed. Check the mail address and the password.", Text);
                return false;
            }

            if (!CloudSettings.Instance.UploadEnable)
            {
                CloudSettings.Instance.UploadEnable = true;
                CloudSettings.Instance.SaveFile();
            }
            return true;
        }
    }
}
