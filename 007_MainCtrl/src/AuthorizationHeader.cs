/*
 * Immutable carrier of the access key, e-mail address and password that SetHeader writes into each
 * request's headers.
 */
namespace MainCtrl;

public class AuthorizationHeader
{
    public string AccessKey { get; }
    public string EmailAddress { get; }
    public string Password { get; }

    public AuthorizationHeader( string accessKey, string emailAddress, string password )
    {
        AccessKey = accessKey;
        EmailAddress = emailAddress;
        Password = password;
    }
}
