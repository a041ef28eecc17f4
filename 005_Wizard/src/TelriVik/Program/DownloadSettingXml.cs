using System.Collections.Generic;

namespace TelriVik.Program
{
    /// <summary>
    /// The download setting XML (-appsettingpath): the product code ranges and the products to search,
    /// read by XmlIO_ProductCodeInfo and XmlIO_ProductInfo.
    /// </summary>
    public class DownloadSettingXml
    {
        public List<ProductCodeInfo> ProductCodeInfos { get; } = new List<ProductCodeInfo>();
        public List<ProductInfo> ProductInfos { get; } = new List<ProductInfo>();
    }

    /// <summary>A range of product codes (as text) and the product group they belong to.</summary>
    public class ProductCodeInfo
    {
        public string Min { get; set; }
        public string Max { get; set; }
        public string ProductGroup { get; set; }
    }

    /// <summary>A product to search: its name, its install folder and whether its subfolders hold products too.</summary>
    public class ProductInfo
    {
        public string ProductName { get; set; }
        public string InstallDir { get; set; }
        public bool IsSearchSubDir { get; set; }
    }

    /// <summary>Reads (and writes) one part of the download setting XML.</summary>
    public abstract class AbDownloadSettingXmlIO
    {
        protected string MyName;

        public abstract void LoadXml(string filepath, DownloadSettingXml xml);

        public abstract void SaveXml(string filepath, DownloadSettingXml xml);
    }
}
