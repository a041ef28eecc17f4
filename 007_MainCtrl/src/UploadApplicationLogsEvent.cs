using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;

namespace MainCtrl
{
    class UploadApplicationLogsEvent : OnTimeEvent
    {
        private const string TargetExtension = "*.log";

        public UploadApplicationLogsEvent()
        {
            this.AcqInterval = new TimeSpan(12, 0, 0);
            this.AcqTime = new TimeSpan(6, 0, 0);

            DateTime baseTime = DateTime.Today + AcqTime;
            TimeSpan interval = baseTime - DateTime.Now;

            if (interval < TimeSpan.Zero)
            {
                interval += new TimeSpan(24, 0, 0);
            }

            while (interval > AcqInterval)
            {
                interval = interval - AcqInterval;
            }

            double intervalTime = interval.TotalMilliseconds;

            this.EventTimer = new System.Timers.Timer(intervalTime);
            this.EventTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.UploadApplicationLogs);
        }

        /// <summary>
        /// Manual Call Event @return 実行可否
        /// </summary>
        public override bool ManualCallEvent()
        {
            try
            {
                this.UploadApplicationLogs(null, null);
            }
            catch(Exception e)
            {
                SystemLogger.Info(LogEventType.COMM, e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Event function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadApplicationLogs(Object sender, System.Timers.ElapsedEventArgs e)
        {
            SystemLogger.Info(LogEventType.COMM, "=============Start UploadApplicationLogs Event===================");

            if ( e != null)
            {
                this.UpdateInterval();
            }

            if (SettingConfigurator.IsConnectDevEnv()) { 
                SystemLogger.Info(LogEventType.COMM, "Skip upload: connected to dev environment.");
                return;
            }

            string organizationId = CloudAuthenticationManager.GetInstance().GetStoredAuthOrganizaionId();
            if(organizationId == string.Empty)
            {
                SystemLogger.Info(LogEventType.COMM, "Skip upload: organization ID is empty (not authenticated).");
                return;
            }
            
            string tempZipPath = CommonConst.UploadingAppLogs + DateTime.Now.ToString("yyyyMM", System.Globalization.CultureInfo.InvariantCulture) + ".zip";

            try
            {
                if (!FileIO.CopyFiles(CommonConst.LogsPath, CommonConst.LogsTmp))
                {
                    SystemLogger.Error(LogEventType.COMM, "Failed to copy log files to temp directory.");
                    return;
                }

                if (!ZipArchiveUitity.CreateZipArchiveFromDir(CommonConst.LogsTmp, tempZipPath, UploadApplicationLogsEvent.TargetExtension))
                {
                    SystemLogger.Error(LogEventType.COMM, "Creating TelsaTec process log archive is fail.");
                    return;
                }

                // S3への格納先を指定してファイルのアップロードを実行する
                List<string> targetFiles = new List<string>();
                targetFiles.Add(tempZipPath);

                string deviceCode = NetworkUtility.GetDeviceCodeFromDB();
                
                bool uploadResult = CloudUploadUtility.UploadFileSpecifyBucket(targetFiles, organizationId, deviceCode);
                SystemLogger.Info(LogEventType.COMM, $"Upload result: {uploadResult}, OrganizationId: {organizationId}, DeviceCode: {deviceCode}");
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "UploadApplicationLogs failed: " + ex.ToString());
            }
            finally
            {
                if (File.Exists(tempZipPath))
                {
                    File.Delete(tempZipPath);
                }
                if (Directory.Exists(CommonConst.LogsTmp))
                {
                    Directory.Delete(CommonConst.LogsTmp, true);
                }
            }

            SystemLogger.Info(LogEventType.COMM, "=============End UploadApplicationLogs Event===================");
        }
    }
}
