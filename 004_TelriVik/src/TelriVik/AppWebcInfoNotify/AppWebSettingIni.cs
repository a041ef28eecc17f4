/*
 * Provides string coding helpers built on CodeCtrl: an instance wrapper whose Initialize and
 * Dispose manage one CodeCtrl object for NW coding and decoding, and static helpers that convert
 * between the NW coded form and plain text without that object. Also declares an attribute that
 * holds a single name string.
 */
using System;
using System.Windows.Forms;

namespace TelriVik.AppWebcInfoNotify
{
    using TelriVikCom;
    using TelriVikCom.Code;
    using TelriVikCom.Ini;
    using TelriVikCom.Initialize;
    using TelriVikCom.ConsoleLog;
    using TelriVikCom.ComConst;
    using TelriVikCom.NtComDll;
    using TelriVikCom.NtLogDll;
    using TelriVikCom.MiwsExcept;
    using TelriVikCom.MiwsCtrl;
    using TelriVikCom.XmlParam;
    using ComConst = TelriVikCom.ComConst;

    public class EnString
    {
        private CodeCtrl _codeCtrl;

        public EnString()
        {
            _codeCtrl = null;
        }

        public void Initialize()
        {
            try
            {
                // On a repeat call the existing CodeCtrl is disposed and then initialized again,
                // so the same object is reused rather than replaced.
                if (_codeCtrl == null)
                {
                    _codeCtrl = new CodeCtrl();
                }
                else
                {
                    _codeCtrl.Dispose();
                }
                _codeCtrl.Initialize();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void Dispose()
        {
            // Setting the field to null makes the coding methods return null until Initialize runs
            // again, and that call then creates a new CodeCtrl.
            if (_codeCtrl != null)
            {
                _codeCtrl.Dispose();
                _codeCtrl = null;
            }
        }

        public string Encryption_NW(string str)
        {
            string crypted = null;
            try
            {
                // Returns null when Initialize has not run, when Dispose has been called, or when
                // the input is null.
                if ((_codeCtrl != null) && (str != null))
                {
                    _codeCtrl.EncryptionString(ComConst.AbComConst.CODE_FLG1_NW, str, out crypted);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return crypted;
        }

        public string Decryption_NW(string code)
        {
            string crypted = null;
            try
            {
                if ((_codeCtrl != null) && (code != null))
                {
                    _codeCtrl.DecryptionString(ComConst.AbComConst.CODE_FLG1_NW, code, out crypted);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return crypted;
        }

        /// <summary>
        /// The static helpers use the static CodeCtrl methods and do not need Initialize; a null
        /// argument returns null.
        /// </summary>
        public static string NwToPlain(string prm)
        {
           
            string plain=null;
            if (prm != null)
            {
                CodeCtrl.DecryNW2Param(prm, ref plain);
            }
            return plain;
        }
		
        public static string PlainToNw(string prm)
        {
            string nw = null;
            if (prm != null)
            {
                CodeCtrl.CodeString(true, ComConst.AbComConst.CODE_FLG1_NW,prm, out nw);
            }
            return nw;
        }
    }
    /// <summary>
    /// Holds one string, Name, set once in the constructor and read-only afterwards.
    /// </summary>
    public class FlagObfsNameAttribute : System.Attribute
    {
        public readonly string Name;
        public FlagObfsNameAttribute(string name)
        {
            Name = name;
        }
    }
}
