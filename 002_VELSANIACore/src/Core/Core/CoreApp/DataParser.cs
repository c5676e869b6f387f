/*
 * Declares BaseDataParser, an abstract class with no members beyond a protected constructor, so it
 * can only be created through a derived class.
 */
namespace VELSANIA.Core
{
	#region Dependency
	using Common.Util;
	using VELSANIA.Core.DataProvider;
	using VELSANIA.Core.DataProvider.Entity;
	using VELSANIA.Core.Error;
	using VELSANIA.Core.Main.Session;
    using VELSANIA.Core.Main.Session.Model;
	using VELSANIA.Core.Main.Session.Parser;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    #endregion

    public abstract class BaseDataParser
    {
        #region Constructor
        protected BaseDataParser()
        {
        }

        #endregion
    }
}
