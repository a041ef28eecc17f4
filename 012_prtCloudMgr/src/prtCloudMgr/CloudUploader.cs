/*
 * Uploads a configured list of local files to an S3 bucket. Initialize must run first: it decrypts
 * the credential file into a temporary work directory, builds the client from it, and deletes that
 * directory in a finally block. FileUpload blocks on an async loop that uploads the files one at a
 * time with tags, while a per-file timer cancels the shared token if an upload runs too long. The
 * returned list holds the source paths uploaded before the first failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.S3;
using Amazon.S3.Transfer;
using prtCloudMgr.Common;
using StringResources;

namespace prtCloudMgr
{
    /// <summary>
    /// クラウドアップローダクラス
    /// </summary>
    public class CloudUploader
    {
        /// <summary>
        /// Null until Initialize builds it; IsReady tests exactly this.
        /// </summary>
        AmazonS3Client client;

        UploadConfig config;

        CancellationTokenSource cancellationTokenSource;

        const int WATCHDOGTIMER_INTERVAL_MSEC = 10000;

        /// <summary>
        /// 初期化関数
        /// </summary>
        /// <param name="config"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        public bool Initialize(UploadConfig config,RegionEndpoint region)
        {
            // 設定を記録
            this.config = config;

            // 一時展開用ディレクトリの生成
            var decryptWorkDirPath = PathHelper.DecryptWorkDirPath();
            // The decrypted copy keeps the encrypted file's name inside the work directory, e.g.
            // cred.enc becomes the work directory path followed by cred.enc.
            var decryptCredFilePath = decryptWorkDirPath + Path.GetFileName(this.config.EncryptedCredencialFilePath);

            try
            {
                // 作業ディレクトリの生成
                if (Directory.Exists(PathHelper.GaltenexDirPath()) == false)
                {
                    Directory.CreateDirectory(PathHelper.GaltenexDirPath());
                }

                // 認証情報展開ディレクトリを生成
                if (Directory.Exists(decryptWorkDirPath) == false)
                {
                    Directory.CreateDirectory(decryptWorkDirPath);
                }

                // CredentialDecrypterのインスタンスを生成し、
                var fileAccesser = new CredentialDecrypter(this.config.EncryptedCredencialFilePath);

                // ファイルを展開
                if (fileAccesser.Decrypt(decryptCredFilePath) == false)
                {
                    // The finally block still runs, so the work directory is deleted before false
                    // is returned.
                    return false;
                }


                // クライアントの生成                
                this.client = S3ClientFactory.Create(decryptCredFilePath, region);
            }
            catch (Exception e)
            {
                // Exceptions are only logged; control falls through to IsReady, so any failure
                // surfaces as false.
                Log.InfoLog(e.Message);
            }
            finally
            {
                // 一時展開用ディレクトリがあれば削除(ディレクトリごと削除する)            
                if (Directory.Exists(decryptWorkDirPath))
                {
                    // The recursive delete removes the decrypted credential file once the client
                    // has been built from it.
                    Directory.Delete(decryptWorkDirPath, true);
                }

            }

            return IsReady();
        }

        /// <summary>
        /// Clientが生成されているかどうかを確認
        /// </summary>
        /// <returns></returns>
        bool IsReady()
        {
            return this.client != null;
        }

        /// <summary>
        /// ファイルアップロード実行
        /// </summary>
        /// <returns></returns>
        public List<string> FileUpload()
        {            
            if (IsReady() == false)
            {
                return new List<string>();
            }

            // Running the async loop through Task.Run before Wait avoids a deadlock when the
            // caller has a synchronization context.
            var task = Task.Run(async () => await FileUploadAsync());

            task.Wait();

            return task.Result;
        }

        async Task<List<string>> FileUploadAsync()
        {
            var fileList = new List<string>();

            try
            {

                var fileTransferUtility = new TransferUtility(this.client);

                this.cancellationTokenSource = new CancellationTokenSource();

                var cancellationToken = this.cancellationTokenSource.Token;

                // One callback serves every per-file timer, and each timer fires after 10 seconds
                // and then every 10 seconds. WatchDog cancels the shared token, so an upload
                // running longer is aborted, and the resulting exception ends the whole loop.
                TimerCallback stop_callback = new TimerCallback(WatchDog);

                foreach (var config in this.config.FileConfigs.Files)
                {

                    var info = new FileInfo(config.SrcLocalFilePath);

                    // Length throws if the source file is missing; the general catch then ends the
                    // loop, so later files are skipped. The length becomes PartSize.
                    var size = info.Length;

                    // ファイルアップロード
                    var fileTransferUtilityRequest = new TransferUtilityUploadRequest
                    {
                        BucketName = this.config.BucketName,
                        FilePath = config.SrcLocalFilePath,
                        PartSize = size,
                        Key = config.DstCloudFilePath,
                    };

                    fileTransferUtilityRequest.TagSet = new List<Amazon.S3.Model.Tag>();

                    // Each dictionary entry becomes one tag on the uploaded object.
                    foreach (var keyAndValue in config.ObjectKeyAndValue)
                    {
                        var tag = new Amazon.S3.Model.Tag();

                        tag.Key = keyAndValue.Key;

                        tag.Value = keyAndValue.Value;

                        fileTransferUtilityRequest.TagSet.Add(tag);
                    }

                    // ウォッチタイマー
                    Timer watchTimer = new Timer(stop_callback, null, WATCHDOGTIMER_INTERVAL_MSEC, WATCHDOGTIMER_INTERVAL_MSEC);
                   
                    // アップロード実行
                    await fileTransferUtility.UploadAsync(fileTransferUtilityRequest, cancellationToken);

                    // ウォッチタイマー解除
                    watchTimer.Dispose();

                    // Added only after UploadAsync completes, so the list holds finished uploads
                    // in order.
                    fileList.Add(config.SrcLocalFilePath);
                }


            }
            catch (AmazonS3Exception e)
            {
                // Service errors and other errors differ only in the decoded message format;
                // either way the loop stops and the partial list is returned.
                Log.InfoLog(string.Format(EncodedStringTable.DecodeSegment358(), e.Message));
            }
            catch (Exception e)
            {
                Log.InfoLog(string.Format(EncodedStringTable.DecodeSegment82(), e.Message));
            }

            return fileList;
        }

        /// <summary>
        /// ウォッチドッグタイマーコールバック
        /// </summary>
        /// <param name="ani"></param>
        void WatchDog(object ani)
        {
            if (this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.Cancel();
            }
        }
    }
}
