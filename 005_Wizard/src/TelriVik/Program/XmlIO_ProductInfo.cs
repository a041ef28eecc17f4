/*
 * Reads product install locations from an XML file into the ProductInfos collection of a
 * DownloadSettingXml object; writing is not supported. For each ProductInfo element, LoadXml
 * gathers ProductName, InstallDir and IsSearchSubDir, and adds one ProductInfo only when both
 * strings are non-empty. As in XmlIO_ProductCodeInfo, a missing file, a null argument or any other
 * failure comes back as MiwsException.
 */
using System;
using System.IO;
using System.Xml;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Network.WinNetworkCtrl;

namespace TelriVik.Program
{
    /// <summary>
    /// データ再使用設定製品情報処理
    /// </summary>
    public class XmlIO_ProductInfo : AbDownloadSettingXmlIO
    {

        // ＸＭＬタグ
        private readonly string PRODUCTINFO_ELEMENT_NAME = "ProductInfo";
        /// <summary>
        /// Child element names compared exactly against each node inside a ProductInfo element.
        /// </summary>
        private readonly string PRODUCTINFO_PRODUCTNAME_NAME = "ProductName";
        private readonly string PRODUCTINFO_INSTALLDIR_NAME = "InstallDir";
        private readonly string PRODUCTINFO_ISSEARCHSUBDIR = "IsSearchSubDir";

        public XmlIO_ProductInfo()
        {
            // クラス名格納
            MyName = "XmlIO_ProductInfo";
        }

        #region 「データ再使用設定が未情報より読込む処理」

        /// <summary>
        /// 製品情報ソース共通XMLファイル読込む処理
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
                    // A missing file is reported before the null check on xml.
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
                            && reader.Name == PRODUCTINFO_ELEMENT_NAME)
                        {
                            XmlReader xrErrorInfo = reader.ReadSubtree();
                            // Empty string marks an absent value here, so an element whose
                            // ProductName text is empty is treated the same as one without
                            // ProductName.
                            string proname = "";
                            string installDir = "";
                            // Stays false when IsSearchSubDir is absent.
                            bool search = false;
                            // 製品コード情報
                            while (xrErrorInfo.Read())
                            {
                                if (xrErrorInfo.Name == PRODUCTINFO_PRODUCTNAME_NAME)
                                {
                                    proname = reader.ReadString();
                                }

                                if (xrErrorInfo.Name == PRODUCTINFO_INSTALLDIR_NAME)
                                {
                                    installDir = reader.ReadString();
                                }

                                if (xrErrorInfo.Name == PRODUCTINFO_ISSEARCHSUBDIR)
                                {
                                    // bool.TryParse accepts only true or false, in any letter
                                    // case; other text such as 1 or yes sets search to false and
                                    // clears the name and directory read so far, so the entry is
                                    // dropped unless those children appear again after it.
                                    if (!bool.TryParse(reader.ReadString(), out search))
                                    {
                                        proname = "";
                                        installDir = "";
                                    }
                                }
                            }
                            // Example: ProductName A, InstallDir C:\X and IsSearchSubDir True give
                            // one entry with IsSearchSubDir true; the same element with an empty
                            // InstallDir gives none.
                            if (proname != "" && installDir != "")
                            {
                                //  製品コード情報
                                ProductInfo pci = new ProductInfo();
                                pci.ProductName = proname;
                                pci.InstallDir = installDir;
                                pci.IsSearchSubDir = search;
                                // Appended without clearing the collection, so duplicates are
                                // kept.
                                xml.ProductInfos.Add(pci);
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
                // Unexpected failures such as malformed XML are wrapped in this method's
                // MiwsException with their message.
                mex.SetParameter(ex.Message);
                throw mex;
            }
        }
        #endregion 「データ再使用設定が未情報より読込む処理」

        #region 「製品情報ソース共通XMLファイル出力処理（abstractメソッドの実装）」

        /// <summary>
        /// 製品情報ソース共通XMLファイル出力処理（abstractメソッドの実装）
        /// </summary>
        /// <param name="filepath">ファイルパス</param>
        /// <param name="xml">ダウンロードXMLオブジェクト</param>
        public override void SaveXml(string filepath, DownloadSettingXml xml)
        {
            //未対応メソッド
            throw new NotSupportedException();
        }
        #endregion 「製品情報ソース共通XMLファイル出力処理（abstractメソッドの実装）」
    }
}
