namespace MainCtrl;

/// <summary>
/// トースト通知のイベント。新バージョン確認の時刻を持ちます。
/// </summary>
public class ToastNotifyEventManger
{
    static readonly ToastNotifyEventManger _Instance = new ToastNotifyEventManger();

    public static ToastNotifyEventManger GetInstance() => _Instance;

    /// <summary>
    /// 最後に新バージョンを確認した時刻
    /// </summary>
    public DateTime UpdateVerCheckTime { get; private set; } = DateTime.MinValue;

    /// <summary>
    /// 新バージョンを確認した（手動）ので、次の確認をいまから数え直します。
    /// </summary>
    public void ResetUpdateVerCheckTimeEvent()
    {
        UpdateVerCheckTime = DateTime.Now;
    }
}
