using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;
using Amazon.S3.Transfer;
using Amazon;
using MainCtrl.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MainCtrl
{
    public class CloudUploadUtility
    {
        private static object lockUploadFuncToken = new object();
        private static object lockUploadFuncTokenForDashBoard = new object();
        private const string CredencialFileName = "Credencial_datfile";
        private const string SoftwareProductCode = "9901_01";

        /// <summary>
        /// Upload multiple files to bucket by AWS SDK TransferUtility.
        /// </summary>
        public static bool UploadFileSpecifyBucket(List<string> targetFiles, string organizationId, string deviceCode)
        {
            lock (lockUploadFuncToken)
            {
                string filePathName = Path.Combine(PathDefine.GetWorkDirectoryPath(), CredencialFileName);
                try
                {
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }

                    PathUtility.CreateWorkDirectory();
                    FileIO.SaveBinalyFile(Resources.credentials, filePathName);

                    // Log credential file state
                    try
                    {
                        if (File.Exists(filePathName))
                        {
                            var fi = new FileInfo(filePathName);
                            SystemLogger.Info(LogEventType.COMM, $"Credential file written: {filePathName}, Size={fi.Length} bytes");
                        }
                        else
                        {
                            SystemLogger.Error(LogEventType.COMM, "Credential file not found after write: " + filePathName);
                        }
                    }
                    catch (Exception ex)
                    {
                        SystemLogger.Error(LogEventType.COMM, "Failed to stat credential file: " + ex.ToString());
                    }

                    // Native C# upload: decrypt credential file locally
                    SystemLogger.Info(LogEventType.COMM, "Attempting native upload using local decrypt + S3 client...");
                    var nativeResult = TryDirectUpload(targetFiles, organizationId, deviceCode, filePathName);
                    SystemLogger.Info(LogEventType.COMM, $"Native upload result: {nativeResult}");
                    return nativeResult;
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(LogEventType.COMM, "UploadFileSpecifyBucket failed: " + ex.ToString());
                    return false;
                }
                finally
                {
                    if (File.Exists(filePathName))
                    {
                        File.Delete(filePathName);
                    }
                }
            }
        }

        /// <summary>
        /// Native C# upload: decrypt the credential file locally, create AmazonS3Client,
        /// and upload files using TransferUtility.
        /// </summary>
        private static bool TryDirectUpload(List<string> targetFiles, string organizationId, string deviceCode, string encFilePath)
        {
            // Decrypt the credential file to a temp location
            byte[] aesKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] aesIv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            string tempDir = Path.Combine(Path.GetTempPath(), "prtcloud_direct");
            string decryptedFilePath = Path.Combine(tempDir, "credentials_decrypted");

            try
            {
                // Ensure temp dir
                Directory.CreateDirectory(tempDir);

                // Decrypt: read encrypted file, decrypt with AES-CBC PKCS7
                if (!DecryptCredentialFile(encFilePath, decryptedFilePath, aesKey, aesIv))
                {
                    SystemLogger.Error(LogEventType.COMM, "DirectUpload: credential file decryption failed.");
                    return false;
                }

                // Log decrypted file size for debugging
                var fi = new FileInfo(decryptedFilePath);
                SystemLogger.Info(LogEventType.COMM, $"DirectUpload: decrypted credential size={fi.Length}");

                // Read the decrypted credentials as an AWS SharedCredentialsFile
                // Parse the INI-style credentials.
                SharedCredentialsFile sharedCreds = new SharedCredentialsFile(decryptedFilePath);
                CredentialProfile profile;
                if (!sharedCreds.TryGetProfile("default", out profile))
                {
                    SystemLogger.Error(LogEventType.COMM, "DirectUpload: 'default' profile not found in decrypted credential file.");
                    return false;
                }

                AWSCredentials credentials;
                if (!AWSCredentialsFactory.TryGetAWSCredentials(profile, sharedCreds, out credentials))
                {
                    SystemLogger.Error(LogEventType.COMM, "DirectUpload: failed to create AWS credentials from profile.");
                    return false;
                }

                var config = new AmazonS3Config
                {
                    RegionEndpoint = RegionEndpoint.APNortheast1,
                    Timeout = TimeSpan.FromSeconds(30)
                };

                using (var s3Client = new AmazonS3Client(credentials, config))
                using (var transferUtility = new TransferUtility(s3Client))
                {
                    foreach (var file in targetFiles)
                    {
                        if (!File.Exists(file))
                        {
                            SystemLogger.Info(LogEventType.COMM, "DirectUpload: source missing: " + file);
                            continue;
                        }

                        // log upload path 
                        string uploadPath = $"{organizationId}/ApplicationLogs/{SoftwareProductCode}/{deviceCode}/{Path.GetFileName(file)}";

                        var uploadObject = new TransferUtilityUploadRequest
                        {
                            BucketName = "galtenex-application-logs",
                            FilePath = file,
                            PartSize = new System.IO.FileInfo(file).Length,
                            Key = uploadPath
                        };

                        transferUtility.Upload(uploadObject);
                        SystemLogger.Info(LogEventType.COMM, "DirectUpload: uploaded " + file + " -> " + uploadPath);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "DirectUpload: exception: " + ex.ToString());
                return false;
            }
            finally
            {
                // Cleanup temp decrypted file
                try { if (File.Exists(decryptedFilePath)) File.Delete(decryptedFilePath); } catch { }
                try { if (Directory.Exists(tempDir)) Directory.Delete(tempDir, true); } catch { }
            }
        }

        /// <summary>
        /// Decrypt the encrypted credential file using AES-CBC PKCS7.
        /// </summary>
        private static bool DecryptCredentialFile(string sourceFilePath, string destFilePath, byte[] key, byte[] iv)
        {
            try
            {
                byte[] encryptedData = File.ReadAllBytes(sourceFilePath);

                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;

                    using (var decryptor = aes.CreateDecryptor())
                    using (var memStream = new MemoryStream(encryptedData))
                    using (var cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
                    using (var resultStream = new MemoryStream())
                    {
                        cryptoStream.CopyTo(resultStream);

                        // Trim leading and trailing null characters
                        string decryptedText = Encoding.UTF8.GetString(resultStream.ToArray()).Trim('\0');
                        SystemLogger.Info(LogEventType.COMM, $"DecryptCredentialFile: decrypted text length={decryptedText.Length}");

                        // Parse and log lines of decrypted credentials
                        var lines = decryptedText.Split('\n');
                        foreach (var line in lines)
                        {
                            var trimmed = line.Trim();
                            if (trimmed.StartsWith("[") || trimmed.Length == 0)
                            {
                                SystemLogger.Info(LogEventType.COMM, "DecryptCredentialFile: line='" + trimmed + "'");
                            }
                            else
                            {
                                int idx = trimmed.IndexOf('=');
                                if (idx > 0)
                                {
                                    var keyPart = trimmed.Substring(0, idx).Trim();
                                    var valuePart = trimmed.Substring(idx + 1).Trim();
                                    // Log key and a length of the value, do not log secrets
                                    SystemLogger.Info(LogEventType.COMM, $"DecryptCredentialFile: key='{keyPart}', value_length={valuePart.Length}");
                                }
                                else
                                {
                                    SystemLogger.Info(LogEventType.COMM, $"DecryptCredentialFile: unrecognized line length={trimmed.Length}");
                                }
                            }
                        }

                        // Always write back to standard location (replaces stale decrypted files)
                        File.WriteAllText(destFilePath, decryptedText, new UTF8Encoding(false));
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "DecryptCredentialFile failed: " + ex.ToString());
                return false;
            }
        }
    }
}
