namespace TelriVikCom
{
    /// <summary>
    /// Log levels that callers pass to MiwsException.NtLogOut.
    /// </summary>
    public static class CmLogger
    {
        public enum EM_LOGLV
        {
            LEVEL_1 = 1,
        }
    }
}
