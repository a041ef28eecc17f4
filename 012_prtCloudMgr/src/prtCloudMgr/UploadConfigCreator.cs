/*
 * Builds an UploadConfig either by deserializing an XML file or from values given on the command
 * line. LoadFile returns null when the file is missing or cannot be read or deserialized, so
 * callers must check for null. The first CreateFromArg overload wraps one source/destination pair
 * in a one-element file list. The second takes an already prepared FileConfigs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Galtenex.Common;

namespace prtCloudMgr
{
    public class UploadConfigCreator
    {

        /// <summary>
        /// ファイルから設定ファイルをロードして設定クラスを生成
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static UploadConfig LoadFile(string filePath)
        {
            // ファイルが存在しなければ、nullを返す
            if (File.Exists(filePath) == false)
            {
                // A missing file gives null rather than an exception, the same result as a failed
                // parse.
                return null;
            }

            // 設定をロードする
            UploadConfig cfg = new UploadConfig();
            
            try
            {       
                // Opens read-only, and FileShare.Read lets other readers keep the file open; DTDs
                // are prohibited and no resolver is set, so no external entities are fetched.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {                    
                    var serializer = new XmlSerializer(typeof(UploadConfig));

                    cfg = (UploadConfig)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Any failure, including malformed XML or a type mismatch, is logged at info level
                // and becomes null, so callers cannot tell a broken file from a missing one.
                Log.InfoLog(e.ToString());
                return null;
            }

            return cfg;

        }

        /// <summary>
        /// コマンドライン引数から設定クラスを生成(関数オーバーロード)
        /// </summary>
        /// <param name="credFilePath"></param>
        /// <param name="bucketName"></param>
        /// <param name="srcLocalFilePath"></param>
        /// <param name="dstCloudFilePath"></param>
        /// <returns></returns>
        public static UploadConfig CreateFromArg(
            string credFilePath,
            string bucketName,
            string srcLocalFilePath,
            string dstCloudFilePath)
        {
            UploadConfig cfg = new UploadConfig
            {
                EncryptedCredencialFilePath = credFilePath,
                BucketName = bucketName,
                FileConfigs = new FileConfigs()
            };

            var file = new FileConfig();

            file.SrcLocalFilePath = srcLocalFilePath;

            file.DstCloudFilePath = dstCloudFilePath;

            // Always exactly one entry, pairing the given local path with its cloud destination.
            cfg.FileConfigs.Files = new List<FileConfig> { file };

            return cfg;
        }

        /// <summary>
        /// コマンドライン引数から設定クラスを生成(関数オーバーロード)
        /// </summary>
        /// <param name="credFilePath"></param>
        /// <param name="bucketName"></param>
        /// <param name="fileConfigs"></param>
        /// <returns></returns>
        public static UploadConfig CreateFromArg(
            string credFilePath,
            string bucketName,
            FileConfigs fileConfigs)
        {
            UploadConfig cfg = new UploadConfig
            {
                EncryptedCredencialFilePath = credFilePath,
                BucketName = bucketName,
                FileConfigs = fileConfigs
            };

            return cfg;
        }
    }
}
