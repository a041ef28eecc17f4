using System.Windows.Forms;

using TelriVikCom.MiwsExcept;
using BelroRa;

namespace Wizard
{
    /// <summary>
    /// Just bridge between parent class of MainFormControl
    /// </summary>
    class MainFormCtrl : AbWzdMainFormCtrl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MainFormCtrl()
        {
        }
    }// End of class
}// End of namespace
