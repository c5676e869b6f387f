/*
 * Turns an error's origin and code into a display message and a short code string, with server
 * errors keeping their own message and client errors looked up in a map that derived helpers fill.
 */
using System.Collections.Generic;

namespace VELSANIA.Core.Error
{
	/// <summary>
	/// Maps error codes to messages and formats error codes for display.
	/// </summary>
	public class ErrorHelper
	{
		protected Dictionary<int, string> mMessageMap;

		public ErrorHelper()
		{
			mMessageMap = new Dictionary<int, string>();
		}

		public string GetErrorMessage(ErrorData errData, string defaultMessage)
		{
			string message = defaultMessage;
			if (errData != null)
			{
				message = GetErrorMessage(errData.Origin, errData.Code, errData.Message, defaultMessage);
			}
			return message;
		}

		/// <summary>
		/// Server errors return errMessage as given, even when null; otherwise a code missing from
		/// the map falls back to defaultMessage, since TryGetValue leaves message null on a miss.
		/// </summary>
		public string GetErrorMessage(ErrorOrigin errOrigin, int errCode, string errMessage, string defaultMessage)
		{
			string message = defaultMessage;
			if (errOrigin == ErrorOrigin.Server)
			{
				return errMessage;
			}

			if (!mMessageMap.TryGetValue(errCode, out message))
			{
				message = defaultMessage;
			}
			return message;
		}

		public string GetErrorCodeInString(ErrorData errData)
		{
			string codeString = string.Empty;
			if (errData != null)
			{
				codeString = GetErrorCodeInString(errData.Origin, errData.Code);
			}
			return codeString;
		}

		/// <summary>
		/// Client codes become "C" plus at least seven hex digits, e.g. 0x6001 gives C0006001; any
		/// other origin gives "E" plus the decimal code, e.g. 404 gives E404.
		/// </summary>
		public string GetErrorCodeInString(ErrorOrigin errOrigin, int errCode)
		{
			string codeString = string.Empty;
			if (errOrigin == ErrorOrigin.Client)
			{
				codeString = string.Format("{0}{1}", "C", errCode.ToString("X7"));
			}
			else
			{
				codeString = string.Format("{0}{1}", "E", errCode.ToString());
			}
			return codeString;
		}

		public List<string> GetAllExtraMessage(ErrorData errData)
		{
			var messages = new List<string>();
			if (errData != null && errData.Extra != null)
			{
				foreach (var extra in errData.Extra)
				{
					messages.Add(string.Format("{0}", extra.Message));
				}
			}
			return messages;
		}
	}
}
