/*
 * Payload of OnData: the full cached location list, plus a separate list meant for display.
 */
using VELSANIA.Core.Helpers;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.Location
{
    public class LocationTreeSelectionEventArgs
    {
        public List<ExpandableLocationTable> Locations { get; set; }
        public List<ExpandableLocationTable> DisplayLocations { get; set; }
    }
}
