using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Main.Lookup.Model;
using VELSANIA.Core.Main.Security.Data.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    public class KeyValueRegistrationsEventArgs : BaseEventArgs
    {
        public bool HasWriteAccess { get; set; }
        public IEnumerable<RegistrationsCacheTable> Registrations { get; set; }
       
        public KeyValueRegistrationsEventArgs (object userState) : base (userState)
		{
		}
    }
}
