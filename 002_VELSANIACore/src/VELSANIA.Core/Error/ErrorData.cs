using System.Collections.Generic;
using System;

namespace VELSANIA.Core.Error
{
	/// <summary>
	/// Error information of the client or the server.
	/// Client error codes are listed in "ClientErrorCode".
	/// </summary>
	public class ErrorData
	{
		/// <summary>
		/// Gets or sets the code.
		/// 1 - Unknown Error
		/// 2 - URL is invalid
		/// 
		/// </summary>
		/// <value>The code.</value>
		public int Code {
			get; set;
		}

		/// <summary>
		/// Origin of the Error
		/// </summary>
		/// <value>The origin.</value>
		public ErrorOrigin Origin {
			get; set;
		}

		/// <summary>
		/// The type of the error.
		/// </summary>
		/// <value>The type.</value>
		public ErrorType Type {
			get; set;
		}

		/// <summary>
		/// The error message that summary the list of ErrorExtraData
		/// </summary>
		/// <value>The message.</value>
		public string Message {
			get; set;
		}


		/// <summary>
		/// List of extra error data
		/// </summary>
		/// <value>The extra.</value>
		public List<ErrorExtraData> Extra {
			get; set;
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorData"/> class.
		/// Default Code is : UNKNOWN_ERROR
		/// </summary>
		public ErrorData() {
			// Defaults to a client UNKNOWN_ERROR of type Error. Extra starts as an empty list
			// rather than null.
			this.Origin = ErrorOrigin.Client;
			this.Code = ClientErrorCode.UNKNOWN_ERROR;
			this.Type = ErrorType.Error;
			this.Extra = new List<ErrorExtraData>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorData"/> class.
		/// </summary>
		/// <param name="code">Refer to ClientErrorCode</param>
		public ErrorData(int code) {
			// Origin is always Client here; a server error must set Origin after construction.
			this.Origin = ErrorOrigin.Client;
			this.Code = code;
			this.Type = ErrorType.Error;
			this.Extra = new List<ErrorExtraData>();
		}

		/// <summary>
		/// Extra must not be null here, because it is enumerated without a check. Each entry is
		/// followed by a newline, and an empty list gives "Extra=]".
		/// </summary>
		public override string ToString() {
		    string extraString = string.Empty;
		    foreach (var extra in Extra)
		    {
                extraString += extra.ToString();
                extraString += Environment.NewLine;
		    }

            return string.Format("[ErrorData: Code={0}, Origin={1}, Type={2}, Message={3}, Extra={4}]", Code, Origin, Type, Message, extraString);

        }
	}
}
