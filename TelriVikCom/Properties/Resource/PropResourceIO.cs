using System;
using System.Collections.Generic;
using System.IO;

using TelriVikCom.ComConst;
using TelriVikCom.Ini;
using TelriVikCom.Initialize;

namespace TelriVikCom.Properties.Resource
{
    /// <summary>
    /// The licence data the product keeps, each value coded as the licence registration wrote it.
    /// </summary>
    public class CopyCat
    {
        public string propSerialKey { get; set; }
        public string propPcID { get; set; }
        public string propLocaleID { get; set; }
        public string propProductNo { get; set; }
        public string propRipVersion { get; set; }
    }

    public static class PropResource
    {
        public static CopyCat propCopyCat { get; set; } = new CopyCat();
    }

    /// <summary>
    /// Loads the resource information the launchers need before they start a product.
    /// </summary>
    public class PropResourceIO
    {
        /// <summary>The licence file in the product's information folder (InitData.ProductsInfoDirPath).</summary>
        public const string LICENSE_FILE = "MiwsEnv.ini";

        public bool SetupPropCopyCat()
        {
            return SetupPropCopyCat(InitData.Instance.ModeMiws);
        }

        /// <summary>
        /// Reads the licence data into PropResource.propCopyCat; the product keeps one set for every mode.
        /// Without a licence file the data is empty (not licensed); false when the file cannot be read.
        /// </summary>
        public bool SetupPropCopyCat(string mode)
        {
            CopyCat data = new CopyCat();
            try
            {
                string dir = InitData.Instance.ProductsInfoDirPath;
                string path = dir == null ? null : Path.Combine(dir, LICENSE_FILE);
                if (path != null && File.Exists(path))
                {
                    Dictionary<string, string> ini = IniFile.Read(path);
                    string value;
                    data.propSerialKey = ini.TryGetValue(AbComConst.INI_SERIALKEY, out value) ? value : null;
                    data.propPcID = ini.TryGetValue(AbComConst.INI_PCID, out value) ? value : null;
                    data.propLocaleID = ini.TryGetValue(AbComConst.INI_LOCALID, out value) ? value : null;
                    data.propProductNo = ini.TryGetValue(AbComConst.INI_PRODUCTNO, out value) ? value : null;
                    data.propRipVersion = ini.TryGetValue(AbComConst.INI_RIPVERSION, out value) ? value : null;
                }
                PropResource.propCopyCat = data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The RIP's print resources, found by the RIP's key; no caller reads more than that the key is known.
        /// </summary>
        public bool SetupPropRipPrn(string regRip)
        {
            return !string.IsNullOrEmpty(regRip);
        }

        /// <summary>
        /// The RIP's cut resources, as SetupPropRipPrn.
        /// </summary>
        public bool SetupPropRipCut(string regRip)
        {
            return !string.IsNullOrEmpty(regRip);
        }
    }
}
