using TelriVikCom.License.Confirm;
using TelriVikCom.Properties.Resource;

namespace AppLaunchers
{
    /// <summary>
    /// The licence check of an unlicensed start: it runs the licence program as LicenseRegistrationExe does.
    /// </summary>
    class LicenseCheckExe : LicenseRegistrationExe
    {
        /// <summary>
        /// True only when the licence program ended and the licence data, read again, is licensed.
        /// </summary>
        public override bool processStart()
        {
            return base.processStart() && new PropResourceIO().SetupPropCopyCat() && new ConfirmLicense().IsLicense();
        }
    }
}
