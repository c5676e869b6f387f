/*
 * Fetches the signed-in user's profile through an API call and, once the base command calls
 * ParseResult, copies the user id, name, culture and unit system into the shared server settings.
 * It raises the culture-changed flag first if the culture differs.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main.Session.Parser;

namespace VELSANIA.Core.Main.Language
{
    public class GetCurrentUserProfileCommand : APICommand
    {
        public GetCurrentUserProfileCommand()
        {
            APIName = "GetCurrentUserProfileCommand";
        }

        protected override object APICall()
        {
            return InfosEntity.Instance.CurrentUserProfile(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            var userProfileData = MainDataParser.Instance.ParseCurrentUserProfile(Result.Value);

            // Server side Culture is different from current client-side culture, need language reload
            if (CoreManager.Instance.ServerSettings.Culture != userProfileData.Culture)
            {
                // The flag is only ever set to true here, never cleared, so a change seen by an
                // earlier call stays flagged.
                CoreManager.Instance.ServerSettings.IsCultureChanged = true;
            }

            // Culture is overwritten only after the comparison above. Putting this block first
            // would make both values always equal, and the change could never be detected.
            CoreManager.Instance.ServerSettings.UserId = userProfileData.UserId;
            CoreManager.Instance.ServerSettings.UserName = userProfileData.UserName;
            CoreManager.Instance.ServerSettings.Culture = userProfileData.Culture;
            CoreManager.Instance.ServerSettings.UnitSystem = userProfileData.UnitSystem;
            // Update runs once, after all four fields hold the new profile.
            CoreManager.Instance.ServerSettings.Update();
        }
    }
}
