/*
 * Fetches locations and removes duplicate Guids, then orders them with LocationDataHelper. It
 * replaces both the location cache and the production-type table with the result. In the BD pig
 * app, it also takes the server name from the first location.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;
using System.Linq;

namespace VELSANIA.Core.Main.Session
{
    public class GetLocationsCommand : APICommand
    {
        public GetLocationsCommand()
        {
            APIName = "GetLocations";
        }

        protected override object APICall()
        {
            return InfosEntity.Instance.Locations(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            var data = MainDataParser.Instance.ParseLocations(Result.Value);
            //Enforce to ignore duplicate, in case the server return duplications
            var distinctData = data.GroupBy(x => x.Guid).Select(grp => grp.First()).ToList();
            var locationHelper = new LocationDataHelper(distinctData);
            // The sorted list, not the server order, is what gets stored.
            var sortedData = locationHelper.SortLocations();

            CoreManager.Instance.ServerDb.DbAccess.ClearTable<LocationsCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<LocationsCacheTable>(sortedData, true);
            //Save locationProductionTypes
            var productionTypes = sortedData.SelectMany(i => i.ProductionTypes).ToList();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<LocationProductionTypeTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<LocationProductionTypeTable>(productionTypes, true);

            if (CoreManager.Instance.IsBDPigApp())
            {
                // Uses the unsorted parsed list, so the name comes from the first location in
                // server order; an empty list leaves the name unchanged.
                var firstLocation = data.FirstOrDefault();
                if (firstLocation != null)
                {
                    CoreManager.Instance.ServerSettings.ServerName = firstLocation.FarmName;
                    CoreManager.Instance.ServerSettings.Update();
                }
            }
        }
    }
}
