namespace MainCtrl;

/// <summary>
/// サブスクリプション（リモート印刷ロック）の情報。サブスクリプションの契約情報はこの PC に無く、どのプリンターにも
/// 契約は無いものとして答えます（ロックの判定は変えません）。
/// </summary>
public class RemotePrintLockManager
{
    static readonly RemotePrintLockManager _Instance = new RemotePrintLockManager();

    /// <summary>
    /// 強制ロックを表す期限日
    /// </summary>
    public static readonly DateTime printForceLockKeyDateTime = new DateTime( 2000, 1, 1 );

    public static RemotePrintLockManager GetInsntance() => _Instance;

    public bool GetSubscriptionPrinterExpire( string serial, out DateTime expire )
    {
        expire = DateTime.MinValue;
        return false;
    }

    public bool GetSubscriptionPrinterApplyTime( string serial, out DateTime applyTime, out bool isChargePayment )
    {
        applyTime = DateTime.MinValue;
        isChargePayment = false;
        return false;
    }

    public bool GetLeatestSubscriptionExpire( out DateTime expire )
    {
        expire = DateTime.MinValue;
        return false;
    }

    public bool IsRegistryPrintLockV2StartPrinter() => false;

    public bool IsExistSubsriptionPrinter( string address ) => false;

    /// <summary>
    /// 管理サービスとの連携状態（連携していない）。
    /// </summary>
    public bool GetLinkageOrganizationStatus( bool showMessage, out string message )
    {
        message = string.Empty;
        return false;
    }

    /// <summary>
    /// 鍵情報をすぐ書き込みます: 契約の無いプリンターには書き込むものがありません。
    /// </summary>
    public void WritePasskeyImmediate()
    {
    }

    public void DeletePrinterToDB( string serial )
    {
    }
}
