namespace AppLaunchers
{
    /// <summary>
    /// The licence check of an unlicensed start: it runs the licence program as LicenseRegistrationExe does.
    /// </summary>
    class LicenseCheckExe : LicenseRegistrationExe
    {
    }
}
