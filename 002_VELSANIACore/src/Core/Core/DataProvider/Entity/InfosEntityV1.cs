/*
 * Version 1 implements only Names and Locations, each a Request to a fixed relative path, and
 * every other InfosEntity query still throws NotImplementedException.
 */
namespace VELSANIA.Core.DataProvider.Entity
{
    public class InfosEntityV1 : InfosEntity
    {
        public InfosEntityV1()
        {
        }

        public override object Names(object userState, OnRequestCompleted completedHandler)
        {
            return Request("info/name", null, userState, completedHandler);
        }

        public override object Locations(object userState, OnRequestCompleted completedHandler)
        {
            return Request("locations", null, userState, completedHandler);
        }
    }
}
