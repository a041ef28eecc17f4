using TelriVikCom.ComConst;
using TelriVikCom.Initialize;

namespace TelriVik.Program
{
    /// <summary>
    /// The program-update wizard's start and end (AbAppInitialize), logging under its own name.
    /// </summary>
    public class AppInitializeProgram : AbAppInitialize
    {
        public override void setModuleName()
        {
            m_moduleName = AbComConst.NT_LOG_ST_PROG;
        }
    }
}
