/*
 * Logs every active TCP connection of the machine once an hour. The timer starts in the
 * constructor with no immediate first run, and ManualCallEvent triggers the same listing on
 * demand.
 */
using MainCtrl;
using System;
using System.Net.NetworkInformation;
using System.Timers;

namespace PerformanceMonitor
{
    class PortMonitorEvent : OnTimeEvent
    {
        public PortMonitorEvent()
        {
            // AcqTime stays at its default of zero, and the parameterless base constructor creates
            // no timer, so this one is the only timer.
            AcqInterval = new TimeSpan(1, 0, 0);

            double hourMs = AcqInterval.TotalMilliseconds;
            EventTimer = new System.Timers.Timer(hourMs);
            EventTimer.Elapsed += OnTcpConnectMonitorElapsed;
            EventTimer.Start();
        }

        public override bool ManualCallEvent()
        {
            try
            {
                // The handler ignores sender and args, so nulls are passed. Its own catch covers
                // the listing, so only the start and end log calls can throw to here.
                OnTcpConnectMonitorElapsed(null, null);
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Info(LogEventType.DEBUG, ex.ToString());
                return false;
            }
            return true;
        }

        private void OnTcpConnectMonitorElapsed(object? sender, ElapsedEventArgs e)
        {
            PerformanceMonitorLogger.Info(LogEventType.DEBUG, "[MonitorPortEvent] ********Get TCP Connections start********");

            try
            {
                var props = IPGlobalProperties.GetIPGlobalProperties();
                PerformanceMonitorLogger.Info(LogEventType.DEBUG, "[MonitorPortEvent] Protocol\tLocalAddress\tRemoteAddress\tState");
                // Each connection is logged as one tab-separated line under the header. Elapsed
                // runs on a thread-pool thread, so these lines can interleave with other log
                // output.
                foreach (var c in props.GetActiveTcpConnections())
                {
                    PerformanceMonitorLogger.Info(LogEventType.DEBUG,
                        $"[MonitorPortEvent] TCP\t{c.LocalEndPoint.Address}:{c.LocalEndPoint.Port}\t{c.RemoteEndPoint.Address}:{c.RemoteEndPoint.Port}\t{c.State}");
                }
            }
            catch (Exception ex)
            {
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, "[MonitorPortEvent] Failed to get TCP connections.");
                PerformanceMonitorLogger.Error(LogEventType.DEBUG, ex.ToString());
            }

            PerformanceMonitorLogger.Info(LogEventType.DEBUG, "[MonitorPortEvent] ********Get TCP Connections End********");
        }
    }
}
