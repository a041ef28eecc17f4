/*
 * XML-serializable upload settings under a ProcConfig root: format version, encrypted credential
 * file path, target bucket and the file list that CloudUploader iterates. The property
 * EncryptedCredencialFilePath maps to the element CredencialFilePath.
 */
using System.Xml.Serialization;

namespace prtCloudMgr
{
    [XmlRoot("ProcConfig")]
    public class UploadConfig
    {
        /// <summary>
        /// config.xmlに書込むプロパティ
        /// </summary>
        [XmlElement("FormatVersion")]
        public double FormatVersion { get; set; }

        /// <summary>
        /// クレデンシャルファイルパス
        /// </summary>
        [XmlElement("CredencialFilePath")]
        public string EncryptedCredencialFilePath { get; set; }

        /// <summary>
        /// バケット名
        /// 
        /// </summary>
        [XmlElement("BucketName")]
        public string BucketName { get; set; }

        /// <summary>
        /// ファイル設定リスト
        /// </summary>
        [XmlElement("Files")]
        public FileConfigs FileConfigs { get; set; }
    }
}
