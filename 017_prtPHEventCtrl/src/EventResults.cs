namespace prtPHEventCtrl
{
    /// <summary>Result of INF_machine</summary>
    public enum AcquisitionResult
    {
        None,
        Processing,
        NotExistPrinter,
        InvalidIpAddress,
        NotExistSerialNo,
        NotExistModelName,
        NoMachineInfo,
        InvalidAcquisitionInfo,
        NotSupportDashBoard,
        Failed,
    }

    /// <summary>Result of INF_machine_list</summary>
    public enum GetRegisteredMachineResult
    {
        Processing,
        Success,
        NoRegisteredMachine,
        Failed,
    }

    /// <summary>Result of ACT_status_init</summary>
    public enum NotifyPortResult
    {
        Processing,
        Failed,
    }

    /// <summary>Result of ACT_notify_auth_status (the window's handler and this library share it)</summary>
    public enum AuthChangeResult
    {
        NoError,
        Processing,
        NoNeedUpdate,
        InvalidParameter,
        InvalidRequest,
        AuthFileLoadError,
        NotExistAuthFile,
        FailedAccessFile,
        InvalidAuthFile,
        SignInFailed,
        SignOutFailed,
        InternalError,
        Failed,
        /// <summary>Nothing to change: answered "S"/"2"</summary>
        NoChange = NoNeedUpdate,
    }

    /// <summary>Result of ACT_show_screen</summary>
    public enum ShowScreenResult
    {
        NoError,
        Processing,
        InvalidParameter,
        UnsupportedScreenType,
        InternalError,
        Failed,
        UnsupportedScreen = UnsupportedScreenType,
    }

    /// <summary>Result of ACT_machine_register with Register.On</summary>
    public enum RegisterResult
    {
        NoError,
        MissingPrinterInformation,
        ExceedMaxPrinterCount,
        DuplicatePrinter,
        UnsupportModel,
        InternalError,
    }

    /// <summary>Result of ACT_machine_register without Register.On</summary>
    public enum UnregisterResult
    {
        NoError,
        MissingPrinterInformation,
        TargetNotExist,
        InternalError,
    }
}
