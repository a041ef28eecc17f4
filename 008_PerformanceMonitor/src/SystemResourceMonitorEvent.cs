/*
 * Logs one line every minute with the machine's total CPU usage and this process's managed,
 * private, virtual and working-set memory, handle count and thread count. Each figure comes from
 * its own Try method, which logs its own failure and returns false. The handler then prints "-"
 * for that figure. The constructor starts the timer and then takes one sample at once.
 */
using MainCtrl;
using System;
using System.Diagnostics;
using System.Threading;
using System.Timers;

namespace PerformanceMonitor
{
    class SystemResourceMonitorEvent : OnTimeEvent
    {
        /// <summary>
        /// "." names the local machine for the performance counter calls.
        /// </summary>
        private const string MachineName = ".";
        private const string CategoryName = "Processor";
        private const string CounterName = "% Processor Time";
        /// <summary>
        /// _Total is the counter instance that covers all processors together.
        /// </summary>
        private const string InstanceName = "_Total";
        /// <summary>
        /// Gap between the two CPU counter reads.
        /// </summary>
        private const int DelayMs = 1000;

        public SystemResourceMonitorEvent()
        {
            AcqInterval = new TimeSpan(0, 1, 0);

            double minuteMs = AcqInterval.TotalMilliseconds;
            EventTimer = new System.Timers.Timer(minuteMs);
            EventTimer.Elapsed += OnSystemResourceMonitorElapsed;
            EventTimer.Start();

            // Taking the first sample here blocks the constructor, and so Initialize, for about
            // DelayMs, because of the CPU read.
            this.ManualCallEvent();
        }

        public override bool ManualCallEvent()
        {
            try
            {
                OnSystemResourceMonitorElapsed(null, null);
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
            return true;
        }

        private void OnSystemResourceMonitorElapsed(object? sender, ElapsedEventArgs e)
        {
            try
            {
                // A missing Processor category or counter still returns true with -1, so the line
                // shows "-1.00%" rather than "-".
                string cpuStr = TryGetCpuUsage(out float cpu) ? $"{cpu:F2}%" : "-";
                string managedStr = TryGetManagedMemoryUsage(out double managed) ? $"{managed:F2} MB" : "-";
                string privateStr = TryGetPrivateMemoryUsage(out double priv) ? $"{priv:F2} MB" : "-";
                string virtualStr = TryGetVirtualMemoryUsage(out double virt) ? $"{virt:F2} MB" : "-";
                string workingStr = TryGetProcessMemoryUsage(out double ws) ? $"{ws:F2} MB" : "-";
                string handlesStr = TryGetHandleCount(out int ht) ? $"{ht}" : "-";
                string threadsStr = TryGetThreadCount(out int tt) ? $"{tt}" : "-";

                PerformanceMonitorLogger.Info(LogEventType.DEBUG,
                    $"[SystemResourceMonitorEvent] CPU: {cpuStr}, Managed: {managedStr}, Private: {privateStr}, Virtual: {virtualStr}, Working: {workingStr}, Handles: {handlesStr}, Threads: {threadsStr}");
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to monitor system resources.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
            }
        }

        /// <summary>
        /// A rate counter's first NextValue has no earlier sample to compare with, so a second read
        /// one second later gives the real percentage.
        /// </summary>
        private static bool TryGetCpuUsage(out float cpuUsage)
        {
            cpuUsage = -1f;
            try
            {
                if (PerformanceCounterCategory.Exists(CategoryName, MachineName))
                {
                    if (PerformanceCounterCategory.CounterExists(CounterName, CategoryName, MachineName))
                    {
                        using (var counter = new PerformanceCounter(CategoryName, CounterName, InstanceName, MachineName))
                        {
                            counter.NextValue();
                            // This blocks the timer thread for one second, which is well inside
                            // the one-minute interval.
                            Thread.Sleep(DelayMs);
                            cpuUsage = counter.NextValue();
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get CPU usage.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        private static bool TryGetManagedMemoryUsage(out double mem)
        {
            mem = -1;
            try
            {
                // The GC's current estimate is taken without forcing a collection and is converted
                // from bytes to MiB. For example, 52428800 bytes gives 50.00 MB.
                mem = GC.GetTotalMemory(forceFullCollection: false) / (1024.0 * 1024.0);

                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get managed memory usage.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        public static bool TryGetProcessMemoryUsage(out double ws)
        {
            ws = -1;
            try
            {
                // Each Try method opens and disposes its own Process object, so the figures are
                // read at slightly different moments.
                using (var proc = Process.GetCurrentProcess())
                {
                    ws = (double)proc.WorkingSet64 / (1024.0 * 1024.0); // Working Set Size
                }
                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get process memory usage.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        public static bool TryGetVirtualMemoryUsage(out double virt)
        {
            virt = -1;
            try
            {
                using (var proc = Process.GetCurrentProcess())
                {
                    virt = (double)proc.VirtualMemorySize64 / (1024.0 * 1024.0); // 가상 메모리
                }
                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get virtual memory usage.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        public static bool TryGetPrivateMemoryUsage(out double priv)
        {
            priv = -1;
            try
            {
                using (var proc = Process.GetCurrentProcess())
                {
                    priv = (double)proc.PrivateMemorySize64 / (1024.0 * 1024.0); // 프라이빗 메모리
                }
                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get private memory usage.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        private static bool TryGetHandleCount(out int cnt)
        {
            cnt = -1;
            try
            {
                using (var proc = Process.GetCurrentProcess())
                {
                    // Counts the handles this process has open, not the whole machine's.
                    cnt = proc.HandleCount;
                }
                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get handle count.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }

        private static bool TryGetThreadCount(out int cnt)
        {
            cnt = -1;
            try
            {
                using (var proc = Process.GetCurrentProcess())
                {
                    // Counts operating-system threads of this process, including thread-pool
                    // threads.
                    cnt = proc.Threads.Count;
                }
                return true;
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[SystemResourceMonitorEvent] Failed to get thread count.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
                return false;
            }
        }
    }
}
