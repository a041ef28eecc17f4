namespace MainCtrl
{
    /// <summary>
    /// ログ出力時のイベント種別（ログ行に [種別] として出力される）
    /// </summary>
    public enum LogEventType
    {
        COMM,
        READ,
        System,
        General,
        Video,
        DEBUG,
        Start,
        End,
        ExecutionLog,
        CameraManagement,
        APP_LOG_AREA
    }
}
