using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;
using TelriVikCom.Localize;
using TelriVikCom.ComConst;
using BelroRa;

namespace Wizard
{
    /// <summary>
    /// No overrides, so every step uses AbWzdCtrl's behaviour.
    /// </summary>
    class SelectCtrl : AbWzdCtrl
    {
        // +++ Declare initial parameter
        private string MyName = "WzdPanelPageSelect";
    } // End of class.
} // End of Namespace
