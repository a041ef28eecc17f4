namespace MainCtrl
{
    /// <summary>
    /// 認証状態通知の要求種別（<see cref="AuthConfig.RequestType"/>）
    /// </summary>
    public enum AuthType
    {
        None,
        SignIn,
        SignOut
    }
}
