using System.Windows.Forms;

using BelroRa;
using TelriVikCom.Localize;

namespace Wizard
{
    /// <summary>
    /// The pages' common set-up: which of the main form's buttons a page shows (and enables).
    /// </summary>
    static class WzdPages
    {
        public static void SetButtons(AbWzdCtrl page, bool next, bool back, bool cancel)
        {
            page.propIsNextButton = page.propIsNextButtonEnabled = next;
            page.propIsBackButton = page.propIsBackButtonEnabled = back;
            page.propIsCancelButton = page.propIsCancelButtonEnabled = cancel;
            page.propNameNextButton = PropLocalize.propLiteral.getString("btnNext");
            page.propNameBackButton = PropLocalize.propLiteral.getString("btnBack");
            page.propNameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
        }

        /// <summary>A page that is passed through (judgement only): nothing to show.</summary>
        public static UserControl Blank()
        {
            return new UserControl { Size = new System.Drawing.Size(926, 424) };
        }
    }
}
