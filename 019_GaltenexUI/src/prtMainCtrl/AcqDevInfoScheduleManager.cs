using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Galtenex.Common;
using Galtenex.Data.Settings;
using prtPHEventCtrl;

namespace MainCtrl
{
    /// <summary>
    /// Acquisition of the registered printers' device information: every interval, each observed printer's dashboard
    /// status goes to the hub's status sessions (PHStatusEventManager.AddQueue). The backup/acquisition times of the
    /// device settings are kept as the schedule entries.
    /// </summary>
    public class AcqDevInfoScheduleManager
    {
        private static readonly AcqDevInfoScheduleManager _instance = new AcqDevInfoScheduleManager();
        private readonly List<Tuple<TimeSpan, TimeSpan>> _schedules = new List<Tuple<TimeSpan, TimeSpan>>();
        private readonly HashSet<string> _observed = new HashSet<string>();
        private Timer _timer;
        private int _intervalMs;

        public static AcqDevInfoScheduleManager GetInstance() => _instance;

        /// <summary>Starts the acquisition of the registered printers.</summary>
        public void Start(int intervalMs)
        {
            _intervalMs = intervalMs;
            Printer.PrinterRegisterManager.GetInstance().UpdatePrinterInfoEvent();
            _timer = new Timer(_ => Acquire(), null, 0, intervalMs);
        }

        public void Add(TimeSpan backupTime, TimeSpan acquisitionTime)
        {
            lock (_schedules) { _schedules.Add(Tuple.Create(backupTime, acquisitionTime)); }
        }

        public void Delete(TimeSpan backupTime, TimeSpan acquisitionTime)
        {
            lock (_schedules) { _schedules.Remove(Tuple.Create(backupTime, acquisitionTime)); }
        }

        /// <summary>After sleep, the status is taken at once.</summary>
        public void CallSleepWakeupEvent()
        {
            _timer?.Change(0, _intervalMs);
        }

        internal void Observe(Galtenex.Data.Settings.Device device)
        {
            lock (_observed) { _observed.Add(device.Serial); }
        }

        internal void Forget(Galtenex.Data.Settings.Device device)
        {
            lock (_observed) { _observed.Remove(device.Serial); }
        }

        /// <summary>One round: each observed printer that answers hands its status on.</summary>
        internal void Acquire()
        {
            foreach (Galtenex.Data.Settings.Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices.ToArray())
            {
                lock (_observed)
                {
                    if (!_observed.Contains(device.Serial)) { continue; }
                }
                if (!IPAddress.TryParse(device.Address, out IPAddress address))
                {
                    continue;
                }
                try
                {
                    using (var manager = new prtDBStatPortMgr.PrinterDashboardStatusManager(address))
                    {
                        if (manager.AskDashBoardStatus(out byte[] answer) && DashBoardStatusUtility.CreateDashBoardStatus(answer, out prtDBDataCreator.DashBoardStatus status))
                        {
                            PHStatusEventManager.GetInstance().AddQueue(status, device);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ExcepionLog(ex);
                }
            }
        }
    }

    /// <summary>
    /// The acquisition's per-printer tasks: a deleted printer's is ended.
    /// </summary>
    public class AcqDevInfoTaskManager
    {
        private static readonly AcqDevInfoTaskManager _instance = new AcqDevInfoTaskManager();

        public static AcqDevInfoTaskManager GetInstance() => _instance;

        public void CancelTaskByDeviceNo(int deviceNo)
        {
            Galtenex.Data.Settings.Device device = RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);
            if (device != null)
            {
                AcqDevInfoScheduleManager.GetInstance().Forget(device);
            }
        }
    }
}
