/*
 * Static helpers that store IUP job and application data rows and track pending-upload files in
 * the dashboard database. Each method builds a command with a new DashBoardDBCommandCreator and
 * runs it through the shared DashBoardDBOperator with that creator's Parameters. On failure each
 * method logs any exception and returns false instead of throwing. AppDataFileWatcher calls
 * WriteIUPAppDataToDB first, then IsAppDataUploadFileMarkedAsUploaded and
 * WriteAppDataUploadFileSignature for the pending copy.
 */
using prtDBDataCreator;
using Galtenex.Common;
using MainCtrl;
using System;
using System.Collections.Generic;
using System.IO;

namespace prtExtJobProcessor
{
    internal static class DB_Write
    {
        /// <summary>
        /// WriteAppDataUploadFileSignature stores the pending value in the Salt column;
        /// IsAppDataUploadFileMarkedAsUploaded reports uploaded only when the stored Salt equals
        /// the uploaded value exactly.
        /// </summary>
        private const string AppDataPendingSignatureSalt = "AppDataPendingSignature";
        private const string AppDataUploadedSignatureSalt = "AppDataUploadedSignature";

        /// <summary>
        /// IUP_JobDataを受け取りデータベースにデータを格納する
        /// </summary>
        /// <param name="sourceIUPJobData">書き込み元のJsonオブジェクト形式データを想定</param>
        public static bool WriteIUPJobDataToDB(string sourceIUPJobData, JobParameters iupJobParam)
        {
            try
            {
                DashBoardDBCommandCreator commandCreator = new DashBoardDBCommandCreator();
                // Counts and other non-string values are converted with ToString, so every value
                // reaches the command as text; the start time uses the compact format with a T
                // separator and an offset.
                var paramValueSet = new List<string>()
                {
                iupJobParam.JobId
                ,iupJobParam.ApplicationCode
                ,iupJobParam.ProductCount.ToString()
                ,iupJobParam.JobCount.ToString()
                ,iupJobParam.StartDateTime.ToString("yyyyMMdd'T'HHmmsszzzz")
                ,iupJobParam.MediaThickness.ToString()
                ,iupJobParam.ProductClass.ToString()
                ,iupJobParam.ProductName
                ,sourceIUPJobData
                };

                // 送信元が渡してくる印刷実績情報からテーブル格納用のコマンドを作成
                string iupJobDatacommand = commandCreator.CreateReplaceCommandToIUPJobData(paramValueSet);
                Log.InfoLog(iupJobDatacommand);
                // A result of 0 is treated as nothing written and reported as failure, the same as
                // an exception.
                if (DashBoardDBOperator.Instance.ExecuteCommand(iupJobDatacommand, commandCreator.Parameters) == 0)
                {
                    // 書き込みが実行されていない場合はエラー
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// IUP_AppDataを受け取りデータベースにデータを格納する
        /// </summary>
        /// <param name="sourceAppData">書き込み元のJsonオブジェクト形式データを想定</param>
        public static bool WriteIUPAppDataToDB(string sourceAppData, prtDBDataCreator.AppDataParameters appDataParam)
        {
            try
            {
                // DBでDateTimeは文字列として処理するが、
                // よみやすさの観点からTで区切られた形式に変換する
                string atDataFormatted = appDataParam.AtData;
                // An AtData that parses is rewritten to the compact form, and one that does not
                // parse is stored as received. On the watcher path AtData has already parsed, so
                // the rewrite always applies there.
                if (DateTimeOffset.TryParse(appDataParam.AtData, out var atDataDto))
                {
                    atDataFormatted = atDataDto.ToString("yyyyMMdd'T'HHmmsszzzz");
                }

                DashBoardDBCommandCreator commandCreator = new DashBoardDBCommandCreator();
                // The last value is the local time of this write, which is separate from AtData.
                var paramValueSet = new List<string>()
                {
                appDataParam.ApplicationCode
                ,appDataParam.DataKind
                ,atDataFormatted
                ,sourceAppData
                ,DateTime.Now.ToString("yyyyMMdd'T'HHmmsszzzz")
                };

                string iupAppDatacommand = commandCreator.CreateReplaceCommandToIUPAppData(paramValueSet);
                Log.InfoLog(iupAppDatacommand);
                if (DashBoardDBOperator.Instance.ExecuteCommand(iupAppDatacommand, commandCreator.Parameters) == 0)
                {
                    // 書き込みが実行されていない場合はエラー
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }

            return true;
        }
        public static bool WriteAppDataUploadFileSignature(string filePath)
        {
            try
            {
                // Hashes the bytes on disk, so the signature matches the file exactly as written
                // to the pending directory. The registration date is in UTC, unlike the local
                // times stored in the data rows.
                string signature = CalculateSignature(File.ReadAllBytes(filePath));
                string fileName = Path.GetFileName(filePath);
                string registeredDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

                DashBoardDBCommandCreator commandCreator = new DashBoardDBCommandCreator();
                string command = commandCreator
                  .CreateInsertUploadFileHashTableCommand(fileName, AppDataPendingSignatureSalt, signature, registeredDate);

                if (DashBoardDBOperator.Instance.ExecuteCommand(command, commandCreator.Parameters) == 0)
                {
                    Log.InfoLog("AppData: Failed to save upload file signature. Filename: " + fileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }

            return true;
        }

        public static bool IsAppDataUploadFileMarkedAsUploaded(string fileName, out bool isUploaded)
        {
            isUploaded = false;

            try
            {
                // Single quotes in the name are doubled so that the name stays inside the quoted
                // literal of the WHERE text.
                string whereClause = string.Format("{0} = '{1}'",
                  "FileName",
                  fileName.Replace("'", "''"));

                // A true return means the lookup ran, not that the file was uploaded; when there
                // are no records, isUploaded stays false.
                if (!DashBoardDBOperator.Instance.SelectUploadFileHashTable("Salt", whereClause, out var recs))
                {
                    return false;
                }

                // Only the first record decides the result, and a record without a Salt column
                // leaves isUploaded false.
                foreach (var rec in recs)
                {
                    if (!rec.TryGetValue("Salt", out var salt))
                        break;

                    isUploaded = string.Equals(
                      salt?.ToString(),
                      AppDataUploadedSignatureSalt,
                      StringComparison.Ordinal);
                    break;
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same hash as the watcher's file-name signature check.
        /// </summary>
        private static string CalculateSignature(byte[] fileBytes)
        {
            return AppDataSignatureUtility.CalculateSignature(fileBytes);
        }
    }
}
