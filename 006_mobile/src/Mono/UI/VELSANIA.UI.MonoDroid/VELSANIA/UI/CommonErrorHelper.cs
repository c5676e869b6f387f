/*
 * Turns error data into dialog titles and adds UI-specific messages to the inherited
 * code-to-message map. The three GetErrorTitle overloads differ in how they combine the code
 * string: the first two prefix the standard error title, while the third uses a title the caller
 * supplies, which AppState passes as empty to get the bare code.
 */
using VELSANIA.Core.Error;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI
{
	public class CommonErrorHelper : ErrorHelper
	{
		public CommonErrorHelper()
		{
			// Connection, application and device-authorization codes share this one map; the enum
			// codes are cast to int to serve as keys.
			mMessageMap.Add(ConnectionErrorCode.InvalidServerAddress, Strings.Login_ConnectionFail_InvalidSystemAddress);
			mMessageMap.Add(ConnectionErrorCode.ServerConnectionNotFound, Strings.Login_ConnectionFail_ConnectionNotFound);
			mMessageMap.Add(ConnectionErrorCode.ConnectionTimeout, Strings.Login_ConnectionFail_ConnectionTimeoutNew);
			mMessageMap.Add(ConnectionErrorCode.Unauthorized, Strings.Connection_NotAuthorized);
			mMessageMap.Add(ConnectionErrorCode.InvalidServerResponse, Strings.Login_ConnectionFail_InvalidServer);
			mMessageMap.Add((int)ApplicationErrorCode.NotSupportedVersionError, Strings.Login_NotSupportedVersion);
			mMessageMap.Add((int)ApplicationErrorCode.ApiCallTimeout, Strings.ApiCallTimeOut);
			mMessageMap.Add((int)DeviceAuthorizationErrorCode.DeviceAlreadyBlackListReceived, Strings.DeviceAuthorization_PendingAuthorization);
			mMessageMap.Add((int)DeviceAuthorizationErrorCode.DeviceAlreadyRequestReceived, Strings.DeviceAuthorization_NotAuthorized);
		}

		/// <summary>
		/// エラーのタイトルを取得する
		/// </summary>
		/// <returns>The error title.</returns>
		/// <param name="errData">Error data.</param>
		public string GetErrorTitle(ErrorData errData)
		{
			// A null errData yields the plain title without any code.
			if (errData != null)
			{
				return GetErrorTitle(errData.Origin, errData.Code);
			}
			else
			{
				return Strings.App_Dialog_Error_Title; // adds no error codes
			}
		}

		/// <summary>
		/// エラーのタイトルを取得する
		/// </summary>
		/// <returns>The error title.</returns>
		/// <param name="errOrigin">Error origin.</param>
		/// <param name="errCode">Error code.</param>
		public string GetErrorTitle(ErrorOrigin errOrigin, int errCode)
		{
			string errString = GetErrorCodeInString(errOrigin, errCode);
			// An origin of None also suppresses the code even when a code string exists; otherwise
			// the result is "<title>: <code>".
			if (string.IsNullOrEmpty(errString) || errOrigin == ErrorOrigin.None)
			{
				return Strings.App_Dialog_Error_Title; // adds no error codes
			}
			else
			{
				return string.Format("{0}: {1}", Strings.App_Dialog_Error_Title, errString); // add error codes
			}
		}

		/// <summary>
		/// エラーメッセージを取得するオーバーロードメソッド
		/// </summary>
		/// <returns>The error title.</returns>
		/// <param name="errData">Error data.</param>
		/// <param name="title">Title.</param>
		public string GetErrorTitle(ErrorData errData, string title)
		{
			// With the code string "E0", the title "" gives "E0" and the title "Error" gives
			// "Error: E0"; an empty code string returns the title unchanged.
			string errString = GetErrorCodeInString(errData);
			if (string.IsNullOrEmpty(errString))
			{
				return title;
			}
			else
			{
				if (string.IsNullOrEmpty(title))
				{
					return string.Format("{0}", errString);
				}
				else
				{
					return string.Format("{0}: {1}", title, errString);
				}
			}
		}

		/// <summary>
		/// Reads through AppState's Application, which is null until AppState.OnCreate has run.
		/// </summary>
		protected string GetString(int id)
		{
			return AppState.Instance.Application.GetString(id);
		}
	}
}
