/*
 * Keeps a reference to the location list passed to its constructor; no other member reads it.
 */
using VELSANIA.Core.Main.Session.Model;
using System.Collections.Generic;

namespace VELSANIA.Core.Helpers
{
    public class ExpandableLocationHelper
    {
        private List<ExpandableLocationTable> mLocations;

        public ExpandableLocationHelper(List<ExpandableLocationTable> locations)
        {
            mLocations = locations;
        }
    }
}
