/*
 * Event arguments for a finished registrations load. They carry the registrations read from the
 * cache and whether the user may write.
 */
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class KeyValueRegistrationsEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Taken from SecurityAccessController when the event is raised.
        /// </summary>
        public bool HasWriteAccess { get; set; }
        public IEnumerable<RegistrationsCacheTable> Registrations { get; set; }
       
        public KeyValueRegistrationsEventArgs (object userState) : base (userState)
		{
		}
    }
}
