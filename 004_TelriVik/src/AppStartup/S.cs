using TelriVikCom.ComConst;
using TelriVikCom.Initialize;

namespace AppStartup
{
    /// <summary>
    /// The notifier's start and end (AbAppInitialize), logging under its own name.
    /// </summary>
    internal class S : AbAppInitialize
    {
        public override void setModuleName()
        {
            m_moduleName = AbComConst.NT_LOG_ST_NOTIFY;
        }
    }
}
