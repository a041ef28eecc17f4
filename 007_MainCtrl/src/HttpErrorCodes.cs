namespace MainCtrl;

/// <summary>
/// WEB APIのエラーレスポンスから読み取るHTTPステータスコード（<see cref="AnalizeResponse"/>）
/// </summary>
enum HttpErrorCodes
{
    BadRequest = 400,
    Unauthorized = 401,
    Forbidden = 403,
    NotFound = 404,
    MethodNotAllowed = 405,
    RequestTimeout = 408,
    Conflict = 409,
    TooManyRequests = 429,
    InternalServerError = 500,
    BadGateway = 502,
    ServiceUnavailable = 503,
    GatewayTimeout = 504
}
