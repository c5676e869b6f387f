/*
 * Plain data holder for a user's id, name, culture and unit system, with no behavior.
 */
namespace VELSANIA.Core.Main.Session.Model
{
    public class UserProfileData
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public string Culture { get; set; }

        public string UnitSystem { get; set; }
    }
}
