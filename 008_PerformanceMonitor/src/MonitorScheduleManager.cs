/*
 * Keeps one shared list of monitoring events. Initialize fills it through OntimeEventCreator, and
 * each event starts its own timer as it is built.
 */
using MainCtrl;
using System.Collections.Generic;
using System.Timers;

namespace PerformanceMonitor
{
    public class MonitorScheduleManager
    {
        private List<OnTimeEvent> Schedule = new List<OnTimeEvent>();
        private static MonitorScheduleManager Instance = new MonitorScheduleManager();

        public static MonitorScheduleManager GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Each call adds two new events and never clears the list, so a second call leaves four
        /// timers running. It always returns true.
        /// </summary>
        public bool Initialize()
        {
            OntimeEventCreator creator = new OntimeEventCreator();
            Schedule.Add(creator.CreateMonitorCPUEvent());
            Schedule.Add(creator.CreateMonitorPortEvent());

            return true;
        }
    }
}
