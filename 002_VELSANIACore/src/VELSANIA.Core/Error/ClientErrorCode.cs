namespace VELSANIA.Core.Error
{
	/// <summary>
	/// Error's code categories.
	/// <![CDATA[
	/// +---+---------------------------+------------------+
	/// | c | Category                  | Range            |
	/// +---+---------------------------+------------------+
	/// | 0 | General and Connection    | 0 to 4095        |
	/// | 1 | ResourceData & Parser     | 4096 to 8191     |
	/// | 2 | Common Lib                | 8192 to 12287    |	
	/// | 3 | Settings                  | 12288 to 16383   |
	/// | 4 | DataLoader                | 16384 to 20479   |
	/// | 5 | Setpoint                  | 20480 to 24575   |
	/// | 6 | DeviceAuthorization       | 24576 to 28671   |
	/// +---+---------------------------+------------------+
	/// ]]>
	/// </summary>
	public class ClientErrorCode
	{
		#region General Error

		/// <summary>
		/// No error
		/// </summary>
		public const int NO_ERROR = 0x0000000;
		/// <summary>
		/// Unknown error
		/// </summary>
		public const int UNKNOWN_ERROR = 0x0000001;

		#endregion

		#region Connection Errors !! Must check with WP and Android all the time

		/// <summary>
		/// URL is invalid, please check and try again.
		/// </summary>
		public const int CONN_INVALID_URI = 0x0000002;
		/// <summary>
		/// Server Info Request is null, please catch this error.
		/// </summary>
		public const int CONN_SERVER_INFO_REQUEST_NULL = 0x0000003;
		/// <summary>
		/// Connect fail. The request operation is failed.
		/// </summary>
		public const int CONN_REQUEST_FAILED = 0x0000004;
		/// <summary>
		/// Connect fail. 
		/// </summary>
		public const int CONN_CHECK_FAILED = 0x0000005;
		/// <summary>
		/// Invalid Server.
		/// </summary>
		public const int CONN_INVALID_SERVER = 0x0000006;
		/// <summary>
		/// Connect Failed. Has error occurred during parsing the server info response.
		/// </summary>
		public const int CONN_PARSE_SERVER_INFO = 0x0000007;
		/// <summary>
		/// Connect Failed. Response of server info is not Ok.
		/// </summary>
		public const int CONN_SERVER_INFO_FAILED = 0x0000008;
		/// <summary>
		/// Connect Failed. System is unauthorized.
		/// </summary>
		public const int CONN_UNAUTHORIZED = 0x0000009;

		/// <summary>
		/// Connect Failed. Not found.
		/// </summary>
		public const int CONN_NOT_FOUND = 0x000000A;

		/// <summary>
		/// Connect Failed. Timeout. 
		/// </summary>
		public const int CONN_TIMEOUT = 0x000000B;

		/// <summary>
		/// Connection Failed. 
		/// </summary>
		public const int CONN_CONNECT_FAILURE = 0x000000C;

		/// <summary>
		/// We've got connection failed exception and has no cache data.		
		/// </summary>
		public const int CONN_NO_OFFLINE_DATA = 0x000000D;

		/// <summary>
		/// Error occurred when handling some exceptions in the client side.
		/// </summary>
		public const int CONN_INTERNAL_ERROR = 0x000000E;

		/// <summary>
		/// Connection is not alive
		/// </summary>
		public const int CONN_CONN_NOT_ALIVE = 0x000000F;

		#endregion

		#region ResourceData & Parser error

		/// <summary>
		/// Error occured when parse resource data 
		/// </summary>
		public const int PARSE_RESULT = 0x0001000;

		/// <summary>
		/// Out of memory when we're parsing big raw data
		/// </summary>
		public const int OUT_OF_MEMORY = 0x0001001;

		#endregion

		#region ERROR from Common Lib

		/// <summary>
		/// Common Lib codes begin at 0x2000 (8192), the first value of category 2. Client codes are
		/// shown as "C" plus seven hex digits, so this one reads C0002000.
		/// </summary>
		public const int NOT_SUPPORTED_VERSION = 0x0002000;

		/// <summary>
		/// Mapped to a message in CommonErrorHelper; shown to the user as C0002001.
		/// </summary>
		public const int API_CALL_TIMEOUT = 0x0002001;

		#endregion

		#region Settings Errors

		/// <summary>
		/// Settings codes begin at 0x3000 (12288) and run consecutively. A new code takes the next
		/// free value and must stay below 0x4000, where DataLoader begins.
		/// </summary>
		public const int MOCK_SETTINGS_FILE_NOT_FOUND = 0x0003000;
		public const int MOCK_SETTINGS_FOLDER_NOT_FOUND = 0x0003001;
		public const int MOCK_INIT_FAILED = 0x0003002;
		public const int MOCK_REMOVE_CURRENT_DATA = 0x0003003;
		public const int MOCK_LOAD_DATA = 0x0003004;
		public const int MOCK_LOAD_PLUGINS = 0x0003005;
		public const int MOCK_LOAD_LOCATIONS = 0x0003006;
		public const int MOCK_LOAD_CULTURES = 0x0003007;
		public const int MOCK_LOAD_CURRENT_USERPROFILES = 0x0003008;
		public const int MOCK_LOAD_UNITS = 0x0003009;
		public const int MOCK_LOAD_ENUMS = 0x000300A;
		public const int MOCK_LOAD_BATCHES = 0x000300B;
		public const int MOCK_LOAD_CAMERAS = 0x000300C;
		public const int MOCK_LOAD_LOCATION_KEYINFOS = 0x000300D;
		public const int MOCK_LOAD_LOCATION_KEYVALUES = 0x000300E;
		public const int MOCK_LOAD_LOCATION_KV_HISTORY = 0x000300F;
		public const int MOCK_SET_DATA = 0x0003010;
		public const int MOCK_LOAD_CUSTOM_ENUMS = 0x0003011;
		public const int MOCK_COPY_DATA = 0x0003012;


		#endregion

		#region DataLoader Errors

		/// <summary>
		/// DataLoader codes begin at 0x4000 (16384); the range ends at 0x4FFF.
		/// </summary>
		public const int DATA_LOADER_NO_LOCATIONS_PLUGIN = 0x0004000;
		public const int DATA_LOADER_NO_COMMON_PLUGINS = 0x0004001;

		#endregion

		#region Setpoint Errors

		/// <summary>
		/// Setpoint codes begin at 0x5000 (20480); the range ends at 0x5FFF.
		/// </summary>
		public const int SETPOINT_INVALID_DATA = 0x0005000;
		public const int SETPOINT_PARSING = 0x0005001;

		#endregion

		#region DeviceAuthorization Errors !! Must check with WP and Android all the time

		/// <summary>
		/// DeviceAuthorization codes begin at 0x6000 (24576). Both codes have messages in
		/// CommonErrorHelper and display as C0006000 and C0006001.
		/// </summary>
		public const int DEVICE_PENDING_AUTHORIZATION = 0x0006000;
		public const int DEVICE_NOT_AUTHORIZED = 0x0006001;

		#endregion
	}
}
