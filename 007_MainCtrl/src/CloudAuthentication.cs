/*
 * Holds one account's cloud data: its credentials, organization and user identity, its token, and
 * three Unix-second times. The setters are protected, so only this class and subclasses such as
 * CloudAuthenticationCreator can fill the values, and outside code can only read them. Times
 * default to -1 when unknown, and strings default to empty.
 */
namespace MainCtrl;

/// <summary>
/// クラウド認証のユーザーデータを提供します。
/// </summary>
public class CloudAuthentication
{
    /// <summary>
    /// 認証エラー状態を取得します。
    /// </summary>
    public bool IsAuthenticationError { get; protected set; }

    /// <summary>
    /// メールアドレスを取得します。
    /// </summary>
    public string EmailAddress { get; protected set; } = string.Empty;

    /// <summary>
    /// パスワードを取得します。
    /// </summary>
    public string Password { get; protected set; } = string.Empty;

    /// <summary>
    /// 組織IDを取得します。
    /// </summary>
    public string OrganizationId { get; protected set; } = string.Empty;

    /// <summary>
    /// 組織名を取得します。
    /// </summary>
    public string OrganizationName { get; protected set; } = string.Empty;

    /// <summary>
    /// ユーザーIDを取得します。
    /// </summary>
    public string UserId { get; protected set; } = string.Empty;

    /// <summary>
    /// アクセストークンを取得します。
    /// </summary>
    public string Token { get; protected set; } = string.Empty;

    /// <summary>
    /// トークン有効期限が終了する日時をUNIX形式で取得します。
    /// </summary>
    public long TokenExpiry { get; protected set; } = -1;

    /// <summary>
    /// 認証が成功したタイミングをUNIX形式で取得します。
    /// </summary>
    public long AuthDate { get; protected set; } = -1;

    /// <summary>
    /// 認証情報の保存日時をUNIX形式で取得します。
    /// </summary>
    public long Updated { get; protected set; } = -1;

    /// <summary>
    /// Protected so that CreateInstance's object initializer and subclasses can construct
    /// instances. The properties start at their declared defaults.
    /// </summary>
    protected CloudAuthentication()
    {
    }

    /// <summary>
    /// クラウド認証のユーザーデータ提供クラスのインスタンスを初期化します。
    /// </summary>
    CloudAuthentication( string emailAddress, string password, string organizationId, string organizationName,
                                   string userId, string token, long tokenExpiry, long authDate, long updated,
                                   bool isAuthError )
    {
        EmailAddress = emailAddress;
        Password = password;
        OrganizationId = organizationId;
        OrganizationName = organizationName;
        UserId = userId;
        Token = token;
        TokenExpiry = tokenExpiry;
        AuthDate = authDate;
        Updated = updated;
        IsAuthenticationError = isAuthError;
    }

    /// <summary>
    /// クラウド認証のユーザーデータ提供クラスのインスタンスを初期化します。
    /// </summary>
    protected CloudAuthentication CreateInstance( string emailAddress, string password, string organizationId, string organizationName,
                                   string userId, string token, long tokenExpiry, long authDate, long updated,
                                   bool isAuthError )
    {
        // Returns a new base-class object, not an instance of the calling subclass, built only
        // from the arguments. It reads nothing from the instance it is called on, so a subclass
        // can use it as a factory. Values are stored as given with no checks, so -1 times and null
        // strings pass straight through.
        return new CloudAuthentication
        {
            EmailAddress = emailAddress,
            Password = password,
            OrganizationId = organizationId,
            OrganizationName = organizationName,
            UserId = userId,
            Token = token,
            TokenExpiry = tokenExpiry,
            AuthDate = authDate,
            Updated = updated,
            IsAuthenticationError = isAuthError,
        };
    }
}
