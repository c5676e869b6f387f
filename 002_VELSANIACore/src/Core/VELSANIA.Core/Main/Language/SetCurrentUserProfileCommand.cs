/*
 * Sends a caller-supplied user profile to the server and applies the profile the server sends back
 * to the shared server settings. It raises the culture-changed flag when the returned culture
 * differs from the stored one.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Main.Session.Parser;

namespace VELSANIA.Core.Main.Language
{
    public class SetCurrentUserProfileCommand : APICommand
    {
        /// <summary>
        /// The profile to send. It is stored at construction and converted into a request only when
        /// APICall runs.
        /// </summary>
        UserProfileData mData;

        public SetCurrentUserProfileCommand(UserProfileData data)
        {
            APIName = "SetCurrentUserProfileCommand";

            mData = data;
        }

        protected override object APICall()
        {
            var request = MainDataParser.Instance.ParseToUserProfile(mData);
            return InfosEntity.Instance.SetCurrentUserProfile(request, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // The settings come from the server's reply, not from mData, so any value the server
            // changed wins over what was sent.
            var currentUserProfileData = MainDataParser.Instance.ParseCurrentUserProfile(Result.Value);

            // Server side Culture is different from current client-side culture, need language reload
            if (CoreManager.Instance.ServerSettings.Culture != currentUserProfileData.Culture)
            {
                CoreManager.Instance.ServerSettings.IsCultureChanged = true;
            }

            // The culture check above must stay before this overwrite, or the flag could never be
            // raised.
            CoreManager.Instance.ServerSettings.UserId = currentUserProfileData.UserId;
            CoreManager.Instance.ServerSettings.UserName = currentUserProfileData.UserName;
            CoreManager.Instance.ServerSettings.Culture = currentUserProfileData.Culture;
            CoreManager.Instance.ServerSettings.UnitSystem = currentUserProfileData.UnitSystem;
            CoreManager.Instance.ServerSettings.Update();
        }
    }
}
