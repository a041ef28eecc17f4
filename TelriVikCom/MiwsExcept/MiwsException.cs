using System;
using System.Windows.Forms;

using TelriVikCom.Initialize;

namespace TelriVikCom.MiwsExcept
{
    /// <summary>
    /// Logger and error carrier of one method: made with "Class(Method)", it writes trace lines to the
    /// program's log (InitData.Instance.LogOutInstance) and, once given a message and an output mode, is
    /// thrown and put out by the catcher: to the log only, or to the log and an error or warning dialog.
    /// </summary>
    public class MiwsException : Exception
    {
        public const int OUT_MODE_ERROUT = 0;
        public const int OUT_MODE_ERRDIALG = 1;
        public const int OUT_MODE_WARNDIALG = 2;

        public enum LOGLV
        {
            LOG_DBG = 1,
        }

        private readonly string m_name;
        private int m_mode = OUT_MODE_ERRDIALG;
        private string m_message = "";

        public MiwsException(string name)
        {
            m_name = name;
        }

        public override string Message
        {
            get { return m_message; }
        }

        public void NtLogOut(int level, string text)
        {
            AbAppInitialize log = InitData.Instance.LogOutInstance;
            if (log != null)
            {
                log.LogOut(level, m_name + " " + text);
            }
        }

        public void NtLogOut(CmLogger.EM_LOGLV level, string text)
        {
            NtLogOut((int)level, text);
        }

        /// <summary>
        /// A message without a mode is an unexpected error: it goes out with an error dialog.
        /// </summary>
        public void SetParameter(string message)
        {
            SetParameter(OUT_MODE_ERRDIALG, message);
        }

        public void SetParameter(int mode, string message)
        {
            m_mode = mode;
            m_message = message ?? "";
        }

        public void NtOutwithMode()
        {
            NtLogOut(0, (m_mode == OUT_MODE_WARNDIALG ? "Warning: " : "Error: ") + m_message);
            if (m_mode == OUT_MODE_ERRDIALG)
            {
                MessageBox.Show(m_message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (m_mode == OUT_MODE_WARNDIALG)
            {
                MessageBox.Show(m_message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void NtErrOutWithDialog()
        {
            m_mode = OUT_MODE_ERRDIALG;
            NtOutwithMode();
        }
    }
}
