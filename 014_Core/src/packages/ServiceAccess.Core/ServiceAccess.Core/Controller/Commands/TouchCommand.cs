/*
 * Sends a touch at a point on a controller's remote screen through ServiceAccessEntity, carrying
 * the coordinates along with a width and height.
 */
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using Common.Data;
using Common.Util;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using VELSANIA.Core.Main.Security.Controller;
using Common.System;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    public class TouchCommand : BaseServiceAccessCommand
    {
        /// <summary>
        /// Stored as given and forwarded unchanged, with mControllerId from the base command, when
        /// APICall runs.
        /// </summary>
        int x, y, width, height;
        public TouchCommand(string controllerId, int x, int y, int width, int height)
            : base(controllerId)
        {
            this.APIName = "Touch";
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.TouchScreen(mControllerId, x, y, width, height, this, HandleOnCompleted);
        }
    }
}
