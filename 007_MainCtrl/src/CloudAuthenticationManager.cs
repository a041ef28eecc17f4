namespace MainCtrl;

/// <summary>
/// プリンタードライバーのクラウド認証情報の読み込みに関する機能の窓口を提供します。
/// </summary>
public class CloudAuthenticationManager
{
    static CloudAuthenticationManager _Instance = new CloudAuthenticationManager();

    CloudAuthentication _Auth;

    /// <summary>
    /// <see cref="CloudAuthenticationManager"/>のインスタンスを取得します。
    /// </summary>
    public static CloudAuthenticationManager GetInstance()
    {
        return _Instance;
    }

    CloudAuthenticationManager()
    {
    }

    /// <summary>
    /// 認証用データを読み込みます。
    /// </summary>
    /// <remarks>
    /// 読み込んだ認証用データは有効期限に関わらず有効なものとして扱われます。
    /// </remarks>
    public bool Load()
    {
        CloudAuthenticationCreator authenticationCreator = new CloudAuthenticationCreator();
        _Auth = authenticationCreator.CreateFromFile();
        if( _Auth == null ) { return false; }
        return true;
    }

    /// <summary>
    /// 認証用データを読み込み、認証済みかを判定します。
    /// </summary>
    /// <remarks>
    /// 保存済みの認証用データは有効期限に関わらず有効なものとして扱われます。
    /// </remarks>
    public bool IsAuthenticated()
    {
        if( _Auth == null )
        {
            if( !Load() ) { return false; }
        }
        if( string.IsNullOrEmpty( _Auth.Password ) ) { return false; }
        return true;
    }

    /// <summary>
    /// 保存済みのE-mailアドレスを取得します。
    /// </summary>
    /// <remarks>
    /// 保存済みの認証用データは有効期限に関わらず有効なものとして扱われます。
    /// </remarks>
    public string GetStoredAuthEmailAddresss()
    {
        if( _Auth == null )
        {
            if( !Load() ) { return string.Empty; }
        }
        return _Auth.EmailAddress;
    }

    /// <summary>
    /// 保存済みのパスワードを取得します。
    /// </summary>
    /// <remarks>
    /// 保存済みの認証用データは有効期限に関わらず有効なものとして扱われます。
    /// </remarks>
    public string GetStoredAuthPassword()
    {
        if( _Auth == null )
        {
            if( !Load() ) { return string.Empty; }
        }
        return _Auth.Password;
    }

    /// <summary>
    /// 保存済みの組織IDを取得します。
    /// </summary>
    /// <remarks>
    /// 保存済みの認証用データは有効期限に関わらず有効なものとして扱われます。
    /// </remarks>
    public string GetStoredAuthOrganizaionId()
    {
        if( _Auth == null )
        {
            if( !Load() ) { return string.Empty; }
        }
        return _Auth.OrganizationId;
    }
}
