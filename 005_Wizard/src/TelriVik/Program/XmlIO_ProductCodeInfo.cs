/*
 * Reads product-code ranges from an XML file into the ProductCodeInfos collection of a
 * DownloadSettingXml object; writing is not supported. LoadXml streams the whole file and, for
 * every ProductCodeInfo element, collects the Min, Max and ProductGroup child texts. It adds one
 * entry per element that has both Min and Max. Failures of any kind reach the caller as
 * MiwsException.
 */
using System;
using System.IO;
using System.Xml;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Network.WinNetworkCtrl;

namespace TelriVik.Program
{
    /// <summary>
    /// データ再使用設定の製品情報処理
    /// </summary>
    public class XmlIO_ProductCodeInfo : AbDownloadSettingXmlIO
    {
        // ＸＭＬタグ
        private readonly string PRODUCTCODEINFO_ELEMENT_NAME = "ProductCodeInfo";
        /// <summary>
        /// Child element names looked for inside each ProductCodeInfo element; the comparison is
        /// exact and case-sensitive.
        /// </summary>
        private readonly string PRODUCTCODEINFO_MIN_NAME = "Min";
        private readonly string PRODUCTCODEINFO_MAX_NAME = "Max";
        private readonly string PRODUCTCODEINFO_GROUP_NAME = "ProductGroup";

        /// <summary>
        /// Sets MyName, the prefix of the exception source name built in LoadXml.
        /// </summary>
        public XmlIO_ProductCodeInfo()
        {
            // クラス名格納
            MyName = "XmlIO_ProductCodeInfo";
        }

        #region 「データ再使用設定が未情報より読込む処理」

        /// <summary>
        /// データ再使用設定が未情報より読込む処理
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <param name="xml">製品情報XMLオブジェクト</param>
        public override void LoadXml(string filepath, DownloadSettingXml xml)
        {
            // method name
            MiwsException mex = new MiwsException(MyName + "(LoadXml)");
            try
            {
                // ファイルの存在チェック
                if (!File.Exists(filepath))
                {
                    // The file check comes before the argument check, so a missing file is
                    // reported even when xml is also null.
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "[" + filepath + "] is not exist.");
                    throw mex;
                }

                if (xml == null)
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Argument is null.");
                    throw mex;
                }

                using (XmlReader reader = XmlReader.Create(filepath))
                {
                    while (reader.Read())
                    {
                        // Elemantルートが以前の構造のケースを検索します
                        if (reader.NodeType == XmlNodeType.Element
                            && reader.Name == PRODUCTCODEINFO_ELEMENT_NAME)
                        {
                            // The three locals restart at null for each ProductCodeInfo element,
                            // and the subtree reader ends with that element, so each entry is
                            // built from its own children.
                            XmlReader xrErrorInfo = reader.ReadSubtree();
                            string minValue = null;
                            string maxValue = null;
                            string group = null;
                            // 製品コード情報
                            while (xrErrorInfo.Read())
                            {
                                if (xrErrorInfo.Name == PRODUCTCODEINFO_MIN_NAME)
                                {
                                    // The text is taken through the outer reader, which shares its
                                    // position with the subtree reader; a Min that appears twice
                                    // keeps the last value read.
                                    minValue = reader.ReadString();
                                }
                                if (xrErrorInfo.Name == PRODUCTCODEINFO_MAX_NAME)
                                {
                                    maxValue = reader.ReadString();
                                }

                                if (xrErrorInfo.Name == PRODUCTCODEINFO_GROUP_NAME)
                                {
                                    group = reader.ReadString();
                                }
                            }
                            // An element missing Min or Max is skipped silently, while a missing
                            // ProductGroup is allowed and stays null; for example, ProductCodeInfo
                            // holding only Min 10 adds nothing.
                            if (minValue != null && maxValue != null)
                            {
                                //  製品コード情報
                                ProductCodeInfo pci = new ProductCodeInfo();
                                pci.Max = maxValue;
                                pci.Min = minValue;
                                pci.ProductGroup = group;
                                // Entries are appended without clearing the collection, so loading
                                // the same file twice adds each range twice.
                                xml.ProductCodeInfos.Add(pci);
                            }
                        }
                    }
                }
            }
            catch (MiwsException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure, such as malformed XML, is wrapped with its message into this
                // method's MiwsException.
                mex.SetParameter(ex.Message);
                throw mex;
            }
        }
        #endregion 「データ再使用設定が未情報より読込む処理」

        #region 「製品情報ソース共通XMLファイル出力処理（abstractメソッドの実装）」

        /// <summary>
        /// 製品情報ソース共通XMLファイル出力処理
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <param name="xml">製品情報XMLオブジェクト</param>
        public override void SaveXml(string filepath, DownloadSettingXml xml)
        {
            //未対応メソッド
            throw new NotSupportedException();
        }
        #endregion 「製品情報ソース共通XMLファイル出力処理（abstractメソッドの実装）」
    }
}
