using System.Drawing;
using System.Windows.Forms;

namespace TelriVik.Program
{
    /// <summary>
    /// A page with a message and, while work runs, a progress bar (the search, transfer and end pages).
    /// </summary>
    public class WzdPanelPageProgress : UserControl
    {
        private readonly Label lbMessage;
        private readonly ProgressBar pbProgress;

        public WzdPanelPageProgress(string message, bool showProgress)
        {
            lbMessage = NewMessageLabel(message);
            pbProgress = new ProgressBar { Name = "pbProgress", Location = new Point(40, 140), Size = new Size(840, 25), Visible = showProgress };
            Size = new Size(926, 424);
            Controls.Add(lbMessage);
            Controls.Add(pbProgress);
        }

        /// <summary>The page's message label (the wizard pages' common look).</summary>
        public static Label NewMessageLabel(string text)
        {
            return new Label
            {
                Name = "lbMessage",
                Text = text,
                Font = new Font(SystemFonts.DefaultFont.FontFamily, 12F),
                Location = new Point(40, 40),
                Size = new Size(840, 90),
            };
        }

        public string Message
        {
            get { return lbMessage.Text; }
            set { lbMessage.Text = value; }
        }

        public int Progress
        {
            get { return pbProgress.Value; }
            set { pbProgress.Value = value; }
        }
    }
}
