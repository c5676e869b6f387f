/*
 * Builds the service access REST requests as paths relative to a base address. Reads of
 * controllers, applications and the screen image go through the base Request, and writes go
 * through Upload with a compact JSON body. Each method returns what the base call returns and
 * hands userState and completedHandler through unchanged, so the result reaches the caller's
 * callback along with its own state.
 */
using VELSANIA.Core.DataProvider.Entity;
using Newtonsoft.Json.Linq;
using Common.Util;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    public class ServiceAccessEntity_v2 : ServiceAccessEntity
    {
        public ServiceAccessEntity_v2()
            : base()
        {
        }

        public override object GetControllers(object userState, OnRequestCompleted completedHandler)
        {
            string path = "controllers";
            return Request(path, null, userState, completedHandler);
        }

        public override object GetApplications(object userState, OnRequestCompleted completedHandler)
        {
            string path = "applications";
            return Request(path, null, userState, completedHandler);
        }

        /// <summary>
        /// MakeQuery returns text that is appended to path, while query starts as "?" and is shared
        /// by reference across the three calls. The call order therefore sets the order of width,
        /// height and format in the URL. The format is fixed to jpg whatever the caller wants.
        /// </summary>
        public override object GetRemoteScren(string controllerId, int width, int height, object userState, OnRequestCompleted completedHandler)
        {
            string query = "?";
            string path = string.Format("controllers/{0}/serviceaccess/image", controllerId);
            path += QueryHelper.MakeQuery(ref query, "width", width);
            path += QueryHelper.MakeQuery(ref query, "height", height);
            path += QueryHelper.MakeQuery(ref query, "format", "jpg");
            return Request(path, null, userState, completedHandler);
        }

        public override object ActivateServiceAccess(string controllerId, bool activate, object userState, OnRequestCompleted completedHandler)
        {
            string path = string.Format("controllers/{0}/serviceaccess/activate", controllerId);

            JObject body = new JObject();
            // bool.ToString yields "True" or "False", and that string is what AddBooleanValue
            // receives for the activate field.
            body.AddBooleanValue("activate", activate.ToString());
            string strBody = body.ToString(Newtonsoft.Json.Formatting.None);
            // Activation is a PUT to the controller's serviceaccess/activate path, with the
            // one-field body serialized without indentation.
            return Upload("PUT", path, strBody, userState, completedHandler);
        }

        public override object TouchScreen(string controllerId, int x, int y, int width, int height, object userState, OnRequestCompleted completedHandler)
        {
            // Touch is a POST with a body of four numeric fields: x, y, width and height. They are
            // passed exactly as the caller gave them, with no scaling.
            string path = string.Format("controllers/{0}/serviceaccess/touch", controllerId);

            JObject body = new JObject();
            body.AddNumericValue("x", x);
            body.AddNumericValue("y", y);
            body.AddNumericValue("width", width);
            body.AddNumericValue("height", height);
            string strBody = body.ToString(Newtonsoft.Json.Formatting.None);
            return Upload("POST", path, strBody, userState, completedHandler);
        }

    }        
}
