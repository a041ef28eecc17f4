namespace TelriVikCom.Code
{
    /// <summary>
    /// Coding of the product's hidden values (licence data, the web service's parameters and account). The
    /// coding is the maker's own and is not rebuilt here: every call reports failure and gives no result,
    /// which the callers take as a value they cannot use.
    /// </summary>
    public class CodeCtrl
    {
        public static bool CodeString(bool encode, int flag, string text, out string result)
        {
            result = null;
            return false;
        }

        /// <summary>Recodes a licence value (parameter coding) into the web service's coding.</summary>
        public static bool EncryParam2NW(string param, string key, ref string nw)
        {
            return false;
        }

        public static bool DecryNW2Param(string nw, ref string param)
        {
            return false;
        }

        public CodeCtrl()
        {
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }

        public bool EncryptionString(int flag, string text, out string result)
        {
            return CodeString(true, flag, text, out result);
        }

        public bool DecryptionString(int flag, string text, out string result)
        {
            return CodeString(false, flag, text, out result);
        }
    }
}
