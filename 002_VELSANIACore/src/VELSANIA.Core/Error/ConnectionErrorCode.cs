namespace VELSANIA.Core.Error
{
	/// <summary>
	/// The connection failures a login reports (client error codes).
	/// </summary>
	public static class ConnectionErrorCode
	{
		public const int InvalidServerAddress = ClientErrorCode.CONN_INVALID_URI;
		public const int ServerConnectionNotFound = ClientErrorCode.CONN_NOT_FOUND;
		public const int ConnectionTimeout = ClientErrorCode.CONN_TIMEOUT;
		public const int Unauthorized = ClientErrorCode.CONN_UNAUTHORIZED;
		public const int InvalidServerResponse = ClientErrorCode.CONN_INVALID_SERVER;
	}
}
