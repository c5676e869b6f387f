/*
 * Carries the requested location id from GetDisplayList to the request-thread action.
 */
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.Main.Location
{
    class LocationTreeGetDataParam
    {
        public string SelectedLocationId { get; set; }
    }
}
