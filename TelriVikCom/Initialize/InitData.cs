using TelriVikCom.XmlParam;
using TelriVikCom.XmlParam.MiwsProxy;

namespace TelriVikCom.Initialize
{
    /// <summary>
    /// The program's start data: its arguments (AbAppInitialize.ArgNativeInitilize), its folders and
    /// proxy settings (AbAppInitialize.InitilizeClientApp) and its log output.
    /// </summary>
    public sealed class InitData
    {
        public static InitData Instance { get; } = new InitData();

        private InitData()
        {
            AcsHKLM = true;
        }

        /// <summary>False with -nhklm: the machine-wide registry is not to be used.</summary>
        public bool AcsHKLM { get; set; }
        /// <summary>-appsettingpath: the program's setting XML (a bare name is beside the program).</summary>
        public string AppSettingPath { get; set; }
        /// <summary>The arguments that are not the launcher's own, handed on to the started program.</summary>
        public string ArgBat { get; set; }
        /// <summary>-regrip: the RIP's key (registry key, download folder name).</summary>
        public string ArgRegRLP { get; set; }
        /// <summary>-regweb: the web client's key.</summary>
        public string ArgRegWeb { get; set; }
        public string RegRLP { get; set; }
        public string RegWeb { get; set; }
        /// <summary>-miwsmode: the launch mode (AbComConst.MODE_*).</summary>
        public string ModeMiws { get; set; }
        /// <summary>-advance: the advanced mode handed on to the started program.</summary>
        public string ModeAdvance { get; set; }
        /// <summary>-productinfo: the product's information folder (GaltenexProducts\&lt;product&gt;).</summary>
        public string ProductsInfoDirPath { get; set; }
        /// <summary>&lt;system drive root&gt;\GaltenexProducts.</summary>
        public string GaltenexProductsPath { get; set; }

        public AbAppInitialize LogOutInstance { get; set; }
        public XmlParamProxy ParamProxyInstance { get; set; }
        public XmlParamIO XmlParmIOInstance { get; set; }
    }
}
