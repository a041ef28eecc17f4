/*
 * XML-serializable description of the files to upload: a Files root holding File elements, each
 * with an id attribute, a local source path and a destination object key.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace prtCloudMgr
{
    [XmlRoot("Files")]
    public class FileConfigs
    {
        [XmlElement("File")]
        public List<FileConfig> Files { get; set; }
    }

    public class FileConfig
    {
        /// <summary>
        /// プロパティ
        /// </summary>
        [XmlAttribute("id")]
        public string ID { get; set; }

        /// <summary>
        /// アップロード対象ファイルのパス
        /// </summary>
        [XmlElement("SrcLocalFilePath")]
        public string SrcLocalFilePath { get; set; }

        /// <summary>
        /// クラウドに転送する際のファイルパス
        /// </summary>
        [XmlElement("DstCloudFilePath")]
        public string DstCloudFilePath { get; set; }

        /// <summary>
        /// Each entry becomes one S3 object tag on upload; starting empty lets the tag loop run
        /// when there are no tags.
        /// </summary>
        public Dictionary<string,string> ObjectKeyAndValue { get; set; } = new Dictionary<string, string>();
    }
}
