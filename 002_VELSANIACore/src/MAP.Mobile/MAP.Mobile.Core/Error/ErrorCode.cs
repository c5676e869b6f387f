namespace VELSANIA.Core.Error
{
    /// <summary>
    /// Client-side failures of an API command; the values are the client error codes.
    /// </summary>
    public enum ErrorCode
    {
        ClientNoDescription = ClientErrorCode.UNKNOWN_ERROR,
        ClientInvalidPasswordException = ClientErrorCode.CONN_UNAUTHORIZED,
        ClientNotFound = ClientErrorCode.CONN_NOT_FOUND,
        ClientInvalidProxy = ClientErrorCode.CONN_TIMEOUT,
        ClientNameResolutionFailure = ClientErrorCode.CONN_CONNECT_FAILURE,
        ClientUndefinedServerException = ClientErrorCode.CONN_INTERNAL_ERROR,
        ClientParseDataError = ClientErrorCode.PARSE_RESULT,
        ClientOutOfMemoryException = ClientErrorCode.OUT_OF_MEMORY,
        ClientUnsupportedVersion = ClientErrorCode.NOT_SUPPORTED_VERSION,
        ClientTimeoutFailure = ClientErrorCode.API_CALL_TIMEOUT,

        // Parsing a setpoint value
        DateParsingError = ClientErrorCode.SETPOINT_PARSING,
        DateTimeParsingError = ClientErrorCode.SETPOINT_PARSING
    }
}
