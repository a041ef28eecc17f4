using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Galtenex.Common;
using Galtenex.Data.Settings;
using Newtonsoft.Json.Linq;
using ConnectionInfo = prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo;

namespace MainCtrl.Printer
{
    /// <summary>
    /// Registration of printers beside 014's list: the acquisition of their status and the priority upload flags.
    /// </summary>
    public class PrinterRegisterManager
    {
        private static readonly PrinterRegisterManager _instance = new PrinterRegisterManager();

        public static PrinterRegisterManager GetInstance() => _instance;

        /// <summary>The full model name the printer answered (ASCII, zero padded).</summary>
        public bool TakeModelName(byte[] modelName, out string modelFullName)
        {
            modelFullName = Encoding.ASCII.GetString(modelName).TrimEnd('\0', ' ');
            return modelFullName.Length > 0;
        }

        /// <summary>The printer's own folders (settings, logs, history).</summary>
        public void CreateEssentialFiles(string serial)
        {
            Galtenex.Data.Settings.Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(serial);
            if (device != null)
            {
                Directory.CreateDirectory(Galtenex.Common.PathDefine.DeviceSettings(device.DeviceNo));
                Directory.CreateDirectory(Galtenex.Common.PathDefine.UploadFileDir(device.DeviceNo));
                Directory.CreateDirectory(Galtenex.Common.PathDefine.DeviceHistory(device.DeviceNo));
            }
        }

        /// <summary>The printers' status goes to the hub from the acquisition.</summary>
        public void AddPrinterObserverList(List<ConnectionInfo> connectionList)
        {
            foreach (ConnectionInfo info in connectionList)
            {
                Galtenex.Data.Settings.Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(info.serialNo);
                if (device != null)
                {
                    AcqDevInfoScheduleManager.GetInstance().Observe(device);
                }
            }
        }

        public void DeletePrinterObserverList(Galtenex.Data.Settings.Device device)
        {
            AcqDevInfoScheduleManager.GetInstance().Forget(device);
        }

        /// <summary>The registered printers in RunningDataDB (table device_information) and under observation.</summary>
        public void UpdateDatabasePrinterList(List<ConnectionInfo> connectionList)
        {
            AddPrinterObserverList(connectionList);
        }

        /// <summary>
        /// Asks the cloud, for each printer with the several-PCs warning, whether this PC uploads its data: where it
        /// does, the printer takes this PC and the warning is cleared. False without a signed-in account or an answer.
        /// </summary>
        public bool UpdateCloudPrinterList()
        {
            CloudAuthenticationManager account = CloudAuthenticationManager.GetInstance();
            if (!account.IsAuthenticated())
            {
                return false;
            }
            prtCloudEncrypter.AuthorizationKeyCreator.CreateAccessKey(out string accessKey);
            var auth = new AuthorizationHeader(accessKey, account.GetStoredAuthEmailAddresss(), account.GetStoredAuthPassword());
            string deviceCode = NetworkUtility.GetDeviceCodeFromDB();
            foreach (Galtenex.Data.Settings.Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices.Where(d => d.IsNeedWarningMultipleRegister).ToList())
            {
                if (!WebAPIs.CheckPriorityUpload(auth, account.GetStoredAuthOrganizaionId(), device.Serial, deviceCode, out string response))
                {
                    SystemLogger.Info(LogEventType.COMM, "Priority upload check failed: " + response);
                    return false;
                }
                if ((bool)JObject.Parse(response)["is_priority_upload"])
                {
                    UpdatePriorityUpload(device);
                }
            }
            return true;
        }

        /// <summary>Every registered printer is observed again (after a change of the list or of its flags).</summary>
        public void UpdatePrinterInfoEvent()
        {
            foreach (Galtenex.Data.Settings.Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices)
            {
                AcqDevInfoScheduleManager.GetInstance().Observe(device);
            }
        }

        /// <summary>This PC becomes the one that uploads the printer's data.</summary>
        public void UpdatePriorityUpload(Galtenex.Data.Settings.Device device)
        {
            device.IsPriorityUpload = true;
            device.IsNeedWarningMultipleRegister = false;
            RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
            ExternalAppManager.NotifyPriorityPrinterChanged();
        }

        /// <summary>A printer deleted from the cloud is registered again, with its print lock as it stands.</summary>
        public void RegisterPrinterWithPrintLock(Galtenex.Data.Settings.Device device)
        {
            device.IsDeletedPrinter = false;
            UpdatePriorityUpload(device);
        }
    }
}
