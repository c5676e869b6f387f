/*
 * Fetches the location equipment list and replaces the stored LocationsEquipmentTable rows.
 * DataLoader queues it only for the BD pig app when "BDLocationPlugin" is listed.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Main.Session.Parser;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Session
{
	public class GetLocationsEquipmentCommand : APICommand
	{
		public GetLocationsEquipmentCommand()
		{
			APIName = "GetLocationsEquipmentCommand";
		}

		protected override object APICall()
		{
			return InfosEntity.Instance.LocationsEquipment(this, HandleOnCompleted);
		}

		protected override void ParseResult()
		{
            var data = MainDataParser.Instance.ParseLocationsEquipment(Result.Value);
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<LocationsEquipmentTable>();
			CoreManager.Instance.ServerDb.DbAccess.SaveItems<LocationsEquipmentTable>(data, true);
		}
	}
}
