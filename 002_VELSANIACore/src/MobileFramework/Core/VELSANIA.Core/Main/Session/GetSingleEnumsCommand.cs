/*
 * Fetches one enumeration by its type descriptor, optionally as a custom enum. It keeps the parsed
 * result in Data instead of writing to the database, so callers read Data after Execute.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetSingleEnumsCommand : APICommand
	{
		/// <summary>
		/// Remains null until a successful call has been parsed.
		/// </summary>
		public EnumsContainer Data { get; private set; }

		private string mTypedescriptor;
		private bool mIsCustomEnum;

		public GetSingleEnumsCommand(string typedescriptor, bool isCustomEnum = false)
		{
			APIName = "GetSingleEnumsCommand";
			mTypedescriptor = typedescriptor;
			mIsCustomEnum = isCustomEnum;
		}

		protected override object APICall()
		{
			return EnumsEntity.Instance.GetSingle(null, mTypedescriptor, mIsCustomEnum, this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
			//Return data to use in special list
			Data = EnumsDataParser.Instance.ParseSingle(Result.Value);
		}
	}
}
