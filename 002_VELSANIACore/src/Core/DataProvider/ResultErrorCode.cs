using VELSANIA.Core.Error;

namespace VELSANIA.Core.DataProvider
{
    /// <summary>
    /// Connection results, passed on as <see cref="BaseConnectionAsync.ConnectionEventArgs.ErrorCode"/>: the values are the client error codes.
    /// </summary>
    public enum ResultErrorCode
    {
        InvalidServerUri = ClientErrorCode.CONN_INVALID_URI,
        InvalidServerInfoToFetch = ClientErrorCode.CONN_SERVER_INFO_REQUEST_NULL,
        RequestFailed = ClientErrorCode.CONN_REQUEST_FAILED,
        CheckConnectionFailed = ClientErrorCode.CONN_CHECK_FAILED,
        InvalidWebAccessServer = ClientErrorCode.CONN_INVALID_SERVER,
        ParseServerInfoFailed = ClientErrorCode.CONN_PARSE_SERVER_INFO,
        WebAccessFailed = ClientErrorCode.CONN_SERVER_INFO_FAILED,
        Unauthorized = ClientErrorCode.CONN_UNAUTHORIZED,
        UriIsNotProvideWebAccess = ClientErrorCode.CONN_NOT_FOUND,
        TimeOut = ClientErrorCode.CONN_TIMEOUT,
        NoInternetAccess = ClientErrorCode.CONN_CONNECT_FAILURE,
        WebAccessPending = ClientErrorCode.DEVICE_PENDING_AUTHORIZATION,
        WebAccessRefused = ClientErrorCode.DEVICE_NOT_AUTHORIZED
    }
}
