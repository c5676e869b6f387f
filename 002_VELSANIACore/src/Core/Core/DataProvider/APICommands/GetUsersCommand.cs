/*
 * Fetches the users through InfosEntity, with HandleOnCompleted as the callback. On success,
 * ParseResult pulls the user type out of the response, stores it in ServerSettings and saves it
 * with Update.
 */
using Common.Util;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Error;

namespace VELSANIA.Core
{
    public class GetUsersCommand : APICommand
    {
        public GetUsersCommand() : base()
        {
            APIName = "GetUsersCommand";
        }

        protected override object APICall()
        {
            return InfosEntity.Instance.Users(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            string usertype = MainDataParser.Instance.ParseUserType(Result.Value);
            
            CoreManager.Instance.ServerSettings.UserType = usertype;
            CoreManager.Instance.ServerSettings.Update();
        }
    }
}
