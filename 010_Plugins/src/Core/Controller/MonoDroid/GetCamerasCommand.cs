using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class GetCamerasCommand : APICommand
    {
        public const string CommandName = "GetCamerasCommand";

        private string[] mLocations;

        public GetCamerasCommand(string[] locations)
        {
            this.APIName = "GetCameras";
            mLocations = locations;
        }

        protected override object APICall()
        {
            return LocationsKvEntity.Instance.GetCameras(mLocations, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            List<CamerasCacheTable> cameras = CameraDataParser.Instance.ParseCameras(this.Result.Value);

            if (mLocations == null)
            {
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<CamerasCacheTable>();
            }
            else
            {
                CoreManager.Instance.ServerDb.DbAccess.Delete<CamerasCacheTable>("LocationId", mLocations);
            }
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(cameras, true);
        }
    }
}
