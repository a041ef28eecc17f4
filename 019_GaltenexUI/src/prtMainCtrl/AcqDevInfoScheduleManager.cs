using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Galtenex.Common;
using Galtenex.Data.Settings;
using Newtonsoft.Json;
using prtDBDataCreator;
using prtExtJobProcessor;
using prtPHEventCtrl;

namespace MainCtrl
{
    /// <summary>
    /// Acquisition of the registered printers' device information: every interval, each observed printer's dashboard
    /// status goes to the hub's status sessions (PHStatusEventManager.AddQueue). The backup/acquisition times of the
    /// device settings are the schedule entries: at an entry's acquisition time the job records of its printers are
    /// acquired (AcquireJobData).
    /// </summary>
    public class AcqDevInfoScheduleManager
    {
        private static readonly AcqDevInfoScheduleManager _instance = new AcqDevInfoScheduleManager();
        private readonly List<Tuple<TimeSpan, TimeSpan>> _schedules = new List<Tuple<TimeSpan, TimeSpan>>();
        private readonly HashSet<string> _observed = new HashSet<string>();
        private Timer _timer;
        private int _intervalMs;
        private DateTime _lastCheck;

        /// <summary>AcqDevInfoHistory.AcquisitionLastDate's format.</summary>
        private const string HistoryDateFormat = "yyyy/MM/dd HH:mm:ss";

        public static AcqDevInfoScheduleManager GetInstance() => _instance;

        /// <summary>Starts the acquisition of the registered printers, with their schedule entries.</summary>
        public void Start(int intervalMs)
        {
            _intervalMs = intervalMs;
            _lastCheck = DateTime.Now;
            foreach (Galtenex.Data.Settings.Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices.ToArray())
            {
                List<TimeSpan> ts = RegdDeviceInfo.Instance.GetTimeSpanList(device.DeviceNo);
                Add(ts[0], ts[1]);
            }
            Printer.PrinterRegisterManager.GetInstance().UpdatePrinterInfoEvent();
            _timer = new Timer(_ => { Acquire(); AcquireScheduled(); }, null, 0, intervalMs);
        }

        public void Add(TimeSpan backupTime, TimeSpan acquisitionTime)
        {
            lock (_schedules) { _schedules.Add(Tuple.Create(backupTime, acquisitionTime)); }
        }

        public void Delete(TimeSpan backupTime, TimeSpan acquisitionTime)
        {
            lock (_schedules) { _schedules.Remove(Tuple.Create(backupTime, acquisitionTime)); }
        }

        /// <summary>After sleep, the status is taken at once, and an acquisition time that passed during it is run once.</summary>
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

        /// <summary>Each schedule entry whose acquisition time passed since the last check acquires its printers' job records.</summary>
        internal void AcquireScheduled()
        {
            List<Tuple<TimeSpan, TimeSpan>> due;
            lock (_schedules)
            {
                DateTime now = DateTime.Now, last = _lastCheck;
                _lastCheck = now;
                due = _schedules.Distinct().Where(entry =>
                {
                    // The latest time of day of the entry at or before now.
                    DateTime at = now.Date + entry.Item2;
                    return (at <= now ? at : at.AddDays(-1)) > last;
                }).ToList();
            }
            foreach (Tuple<TimeSpan, TimeSpan> entry in due)
            {
                Task.Run(() => AcquireJobData(entry));
            }
        }

        /// <summary>
        /// The job records, since their last acquisition, of each registered dashboard printer whose device settings hold
        /// the entry (the AppSetting retries while it does not answer): each goes to the hub's status sessions (STS_job),
        /// and with the local data output on, to the job, daily and current error CSV files in its folder.
        /// </summary>
        internal void AcquireJobData(Tuple<TimeSpan, TimeSpan> entry)
        {
            var errors = new Dictionary<string, (JsonErrorHistoryInfo hist, int hourDiff)>();
            OutputLocalDataSettings output = OutputLocalDataSettings.Instance;
            foreach (Galtenex.Data.Settings.Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices.ToArray())
            {
                List<TimeSpan> ts = RegdDeviceInfo.Instance.GetTimeSpanList(device.DeviceNo);
                if (!device.IsSupportDashBoard || ts[0] != entry.Item1 || ts[1] != entry.Item2 || !IPAddress.TryParse(device.Address, out IPAddress address))
                {
                    continue;
                }
                AcqDevInfoHistory history = AcqDevInfoHistory.CreateInstance(device.DeviceNo);
                DateTime since = DateTime.ParseExact(history.AcquisitionLastDate, HistoryDateFormat, CultureInfo.InvariantCulture);
                DateTime asked = DateTime.Now;
                List<JsonJobData> jobs, dayJobs = null;
                using (var manager = new prtDBStatPortMgr.PrinterDashboardStatusManager(address))
                {
                    for (int retry = 0; !manager.AskJobData(since, out jobs) && retry < AppSetting.Instance.AcqDevInfoRetryCount; retry++)
                    {
                        Thread.Sleep(AppSetting.Instance.AcqDevInfoRetryInterval * 1000);
                    }
                    if (jobs == null)
                    {
                        Log.InfoLog("No job records from " + device.Serial);
                        continue;
                    }
                    // A day's CSV sums all of that day's records: the printer is asked again from the first new record's day.
                    if (output.LocalDataOutputEnable && jobs.Count > 0)
                    {
                        manager.AskJobData(jobs.Min(EndDay), out dayJobs);
                    }
                    var status = new JsonStatusData();
                    if (manager.AskDashBoardStatus(out byte[] answer) && DashBoardStatusUtility.CreateDashBoardStatus(answer, out DashBoardStatus dashBoard)
                        && status.Import(dashBoard, device.Serial, device.Model))
                    {
                        errors[device.Serial] = (status.ErrorHistoryInfo, 0);
                    }
                }
                history.AcquisitionLastDate = asked.ToString(HistoryDateFormat, CultureInfo.InvariantCulture);
                history.SaveFile();
                foreach (JsonJobData job in jobs)
                {
                    PHStatusEventManager.GetInstance().AddNotifyJobInfoToQueue(job, device);
                }
                if (output.LocalDataOutputEnable)
                {
                    ExportJobData(device.Serial, jobs, dayJobs ?? jobs, output.SaveDirectory);
                }
            }
            if (output.LocalDataOutputEnable && errors.Count > 0)
            {
                new CurrentErrorCsvExporter(errors, DateTime.Today).CreateCsv(output.SaveDirectory);
            }
        }

        /// <summary>
        /// A job CSV per new record (with the external job file of its job id, when there is one), and a daily CSV per day
        /// of a new record, summing that day's records.
        /// </summary>
        private static void ExportJobData(string serial, List<JsonJobData> jobs, List<JsonJobData> dayJobs, string dir)
        {
            foreach (IGrouping<string, JsonJobData> records in jobs.GroupBy(job => job.JobID))
            {
                string file = DashBoardDBOperator.Instance?.SelectIUPJobDataJson(records.Key);
                IUP_JobData iupJobData = file == null ? null : JsonConvert.DeserializeObject<IUP_JobData>(file);
                int step = 0;
                foreach (JsonJobData job in records)
                {
                    new PrintJobCsvExporter(serial, ++step, iupJobData, job).CreateCsv(dir);
                }
            }
            var days = new SortedDictionary<DateTime, DailyAggregateData>();
            foreach (DateTime day in jobs.Select(EndDay))
            {
                days[day] = new DailyAggregateData();
            }
            foreach (JsonJobData job in dayJobs)
            {
                if (!days.TryGetValue(EndDay(job), out DailyAggregateData sum))
                {
                    continue;
                }
                sum.PrintAggregateData.PrintArea += Number(job.PrintSize.GetPrintArea());
                sum.PrintAggregateData.PrintLength += Number(job.PrintSize.Length);
                sum.PrintAggregateData.PrintHeight += Number(job.PrintSize.Height);
                sum.PrintAggregateData.PrintVolume += Number(job.PrintSize.GetPrintVolume());
                foreach (JsonInkUsage ink in job.InkUsageInfo.InkUsage)
                {
                    sum.InkAggregateData.Usages.TryGetValue(ink.ColorCode, out double usage);
                    sum.InkAggregateData.Usages[ink.ColorCode] = usage + Number(ink.Usage);
                }
            }
            foreach (KeyValuePair<DateTime, DailyAggregateData> day in days)
            {
                new DailyAggregateCsvExporter(serial, day.Value, day.Key).CreateCsv(dir);
            }
        }

        private static DateTime EndDay(JsonJobData job) =>
            DateTimeOffset.Parse(job.PrintEndTime, CultureInfo.InvariantCulture).LocalDateTime.Date;

        private static double Number(string value) =>
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : 0;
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
