/*
 * Fills the inherited code-to-message map with localized texts for nine client error codes and
 * builds dialog titles that carry the formatted code. Titles come from the shared error-title
 * string, with the code appended only for non-server errors.
 */
namespace VELSANIA.Core.Error
{
	/// <summary>
	/// Error helper with the messages of the common client errors.
	/// </summary>
	public class CommonErrorHelper : ErrorHelper
	{
		/// <summary>
		/// The base constructor has already made an empty map; Dictionary.Add throws on a repeated
		/// key, so adding any of these codes again, for example from a derived constructor, fails.
		/// </summary>
		public CommonErrorHelper()
		{
			mMessageMap.Add(ClientErrorCode.CONN_INVALID_URI, VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_InvalidSystemAddress);
			mMessageMap.Add(ClientErrorCode.CONN_NOT_FOUND, VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_ConnectionNotFound);
			mMessageMap.Add(ClientErrorCode.CONN_TIMEOUT, VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_ConnectionTimeoutNew);
			mMessageMap.Add(ClientErrorCode.CONN_UNAUTHORIZED, VELSANIA.Core.Resources.Strings.Strings.Connection_NotAuthorized);
			mMessageMap.Add(ClientErrorCode.CONN_INVALID_SERVER, VELSANIA.Core.Resources.Strings.Strings.Login_ConnectionFail_InvalidServer);
			mMessageMap.Add(ClientErrorCode.NOT_SUPPORTED_VERSION, VELSANIA.Core.Resources.Strings.Strings.Login_NotSupportedVersion);
			mMessageMap.Add(ClientErrorCode.API_CALL_TIMEOUT, VELSANIA.Core.Resources.Strings.Strings.ApiCallTimeOut);
			mMessageMap.Add(ClientErrorCode.DEVICE_PENDING_AUTHORIZATION, VELSANIA.Core.Resources.Strings.Strings.DeviceAuthorization_PendingAuthorization);
			mMessageMap.Add(ClientErrorCode.DEVICE_NOT_AUTHORIZED, VELSANIA.Core.Resources.Strings.Strings.DeviceAuthorization_NotAuthorized);
		}

		public string GetErrorTitle(ErrorData errData)
		{
			if (errData != null)
			{
				return GetErrorTitle(errData.Origin, errData.Code);
			}
			return VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title;
		}

		/// <summary>
		/// Example: Origin Client with CONN_TIMEOUT (0xB) gives the title text followed by ":
		/// C000000B"; Origin Server gives the bare title, so server codes never show here.
		/// </summary>
		public string GetErrorTitle(ErrorOrigin errOrigin, int errCode)
		{
			string codeString = GetErrorCodeInString(errOrigin, errCode);
			if (string.IsNullOrEmpty(codeString) || errOrigin == ErrorOrigin.Server)
			{
				return VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title;
			}
			return string.Format("{0}: {1}", VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, codeString);
		}
	}
}
