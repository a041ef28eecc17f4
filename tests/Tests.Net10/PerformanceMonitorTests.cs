using Xunit;

namespace Tests.Net10;

[Collection(nameof(TelsaTecStart))]
public class PerformanceMonitorTests(TelsaTecStart start)
{
    [Fact]
    public void Initialize_LogsTheProcessFigures()
    {
        Assert.True(PerformanceMonitor.MonitorScheduleManager.GetInstance().Initialize());

        string log = start.Log("RALTENIAPerformanceMonitor");
        Assert.Matches(@"\[SystemResourceMonitorEvent\] CPU: .+, Managed: [\d.]+ MB, .+, Threads: \d+", log);
        if (!OperatingSystem.IsWindows())
            Assert.Contains("Failed to get CPU usage", log);
    }
}
