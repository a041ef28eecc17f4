/*
 * Factory used by the schedule manager. Each method builds a new monitor event, whose constructor
 * starts its timer at once.
 */
using MainCtrl;

namespace PerformanceMonitor
{
    class OntimeEventCreator
    {
        public SystemResourceMonitorEvent CreateMonitorCPUEvent()
        {
            SystemResourceMonitorEvent disk = new SystemResourceMonitorEvent();
            return disk;
        }

        public PortMonitorEvent CreateMonitorPortEvent()
        {
            PortMonitorEvent disk = new PortMonitorEvent();
            return disk;
        }
    }
}
