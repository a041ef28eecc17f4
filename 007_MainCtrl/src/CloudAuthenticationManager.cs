/*
 * Single shared access point to the stored account. It caches one CloudAuthentication loaded
 * lazily from the default file, and each getter loads it on first use. A failed load leaves the
 * cache null, so the next call tries again. Methods that change the account save through
 * CloudAuthenticationCreator and then reload, so the cache matches the file as read back. SignOut
 * deletes the file and clears the cache.
 */
namespace MainCtrl;

/// <summary>
/// プリンタードライバーのクラウド認証情報の読み込みに関する機能の窓口を提供します。
/// </summary>
public class CloudAuthenticationManager
{
    /// <summary>
    /// Created eagerly when the type loads; the private constructor keeps it the only instance.
    /// </summary>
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
        // Replaces the cache even when the read fails, so a failed reload drops previously loaded
        // data.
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
        // Loaded data without a password counts as not signed in. The token and its expiry are not
        // checked.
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

    /// <summary>
    /// RALTENIA Hub がサインインしたアカウントを共有するファイル（同じ形式）。
    /// </summary>
    static readonly string _SharedAuthFilePath = Path.Combine( PathDefine.GetGaltenexDirectoryPath(), "RALTENIAHub", "ZenravikDeviceParam.dat" );

    public bool GetIsAuthenticationError()
    {
        if( _Auth == null && !Load() ) { return false; }
        return _Auth.IsAuthenticationError;
    }

    public string GetStoredAuthOrganizaionName()
    {
        if( _Auth == null && !Load() ) { return string.Empty; }
        return _Auth.OrganizationName;
    }

    /// <summary>
    /// 指定の更新時刻（UNIX秒）が保存済みの認証用データより新しいかを判定します。
    /// </summary>
    public bool IsNeedUpdate( long updated )
    {
        // No stored data counts as needing an update. Otherwise only a strictly newer stamp does:
        // with 100 stored, 100 gives false and 101 gives true.
        if( _Auth == null && !Load() ) { return true; }
        return updated > _Auth.Updated;
    }

    /// <summary>
    /// RALTENIA Hub と共有する認証用データを読み込みます。
    /// </summary>
    public bool LoadSharedAuthFile( out CloudAuthentication sharedAuth )
    {
        // Reads the other file with the same key and format but leaves the cache untouched.
        // Unreadable or missing data gives false.
        sharedAuth = new CloudAuthenticationCreator().CreateFromFile( _SharedAuthFilePath );
        return sharedAuth != null;
    }

    public bool IsAuthEqualToCurrent( CloudAuthentication auth )
    {
        if( _Auth == null && !Load() ) { return false; }
        // Compares only the e-mail address, password and organization ID, so a changed token alone
        // still counts as equal.
        return _Auth.EmailAddress == auth.EmailAddress && _Auth.Password == auth.Password && _Auth.OrganizationId == auth.OrganizationId;
    }

    public void UpdateAuthDateTime( long updated )
    {
        if( _Auth == null && !Load() ) { return; }
        // Rewrites the cached data with a new Updated stamp, keeping AuthDate and the token, and
        // then reloads. A failed save is not reported, and the reload then keeps the old stamp.
        new CloudAuthenticationCreator().SaveToFile( _Auth, updated );
        Load();
    }

    /// <summary>
    /// 認証用データを置き換えます。
    /// </summary>
    public bool UpdateAuthentication( CloudAuthentication auth )
    {
        // The reload runs only when the save succeeds, because && stops at the first false.
        return new CloudAuthenticationCreator().SaveToFile( auth, auth.Updated ) && Load();
    }

    /// <summary>
    /// クラウドにサインインし、成功すれば認証用データを保存します。
    /// </summary>
    public bool TrySignIn( string emailAddress, string password, bool showMessage )
    {
        prtCloudEncrypter.AuthorizationKeyCreator.CreateAccessKey( out string accessKey );
        if( !new SignInDashBoard( new AuthorizationHeader( accessKey, emailAddress, password ) ).SignIn( out string response, out DateTimeOffset receivedAt ) )
        {
            SystemLogger.Info( LogEventType.COMM, "Sign-in failed: " + response );
            return false;
        }
        var creator = new CloudAuthenticationCreator();
        // The response must be JSON; a parse failure throws out of this method instead of
        // returning false. The receive time in Unix seconds becomes both AuthDate and the saved
        // Updated stamp.
        var login = Newtonsoft.Json.Linq.JObject.Parse( response );
        return creator.SaveToFile( creator.CreateFromSignIn( emailAddress, password, login, receivedAt.ToUnixTimeSeconds() ), receivedAt.ToUnixTimeSeconds() ) && Load();
    }

    /// <summary>
    /// 認証用データを削除してサインアウトします。
    /// </summary>
    public bool SignOut( bool showMessage )
    {
        try
        {
            // Built from the same parts as the creator's default path. File.Delete does not fail
            // on a missing file, so signing out twice still succeeds.
            File.Delete( Path.Combine( CommonConst.RALTENIAUpPath, "ZenravikDeviceParam.dat" ) );
        }
        catch( Exception ex )
        {
            SystemLogger.Info( LogEventType.COMM, ex.ToString() );
            return false;
        }
        // Clearing the cache makes the next getter try to load again; it finds no file and returns
        // empty values.
        _Auth = null;
        return true;
    }
}
