using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using System;

namespace VELSANIA.Core.Main.Session
{
	/// <summary>
	/// Fetches the server clock and stores its offset from the device clock in
	/// Machine.ServerTimeDifference. DataLoader sets the offset to zero when this command fails.
	/// </summary>
	public class GetServerTimeCommand : APICommand
	{
		public GetServerTimeCommand()
		{
			// Must stay equal to the class name, because DataLoader matches failures with
			// nameof(GetServerTimeCommand).
			APIName = "GetServerTimeCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.ServerTime(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			var localServerTimestamp = DateTimeOffset.UtcNow.Ticks;
			var remoteServerTimestamp = localServerTimestamp;
			// The server value, with quotes stripped, is subtracted as is from UtcNow ticks
			// (100-nanosecond units). A server 500 ticks ahead gives 500, and an unparsable reply
			// gives 0.
			if (!long.TryParse(Result.Value.DataString.Replace("\"", string.Empty), out remoteServerTimestamp))
				remoteServerTimestamp = localServerTimestamp;

			CoreManager.Instance.Machine.ServerTimeDifference = remoteServerTimestamp - localServerTimestamp;
		}
	}
}
