/*
 * Declares the event arguments that carry key infos kept on the device, and the contract for a key
 * info controller. Every query method on the interface returns void, so results reach callers only
 * through its two events. OnLocalKeyInfo delivers a LocalKeyInfoEventArgs. AddLocalKeyInfo returns
 * an int.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Parser;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Parser;


namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    /// <summary>
    /// Event arguments for OnLocalKeyInfo; the user state is forwarded to BaseEventArgs.
    /// </summary>
    public class LocalKeyInfoEventArgs : BaseEventArgs
    {
        public LocalKeyInfoEventArgs(object userState)
            : base(userState)
        {
        }

        /// <summary>
        /// Key infos delivered with the event; settable so the raiser fills it after construction.
        /// </summary>
        public IEnumerable<KeyInfoItem> KeyInfos { get; set; }
    }

    public interface IKeyInfoController
    {
        event Action<object, KeyInfoEventArgs> OnKeyInfo;
        event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        /// <summary>
        /// key is {category,name,type}, checking in code will do.
        /// </summary>
        /// <param name="key"></param>
        int AddLocalKeyInfo(string key);
        /// <summary>
        /// Local entries are addressed by the same key string that AddLocalKeyInfo takes.
        /// </summary>
        void RemoveLocalKeyInfo(string key);
        void RemoveAllLocalKeyInfo();
        void GetLocalKeyInfo();
        /// <summary>
        /// Takes a KeyInfoLevel and an array of value type strings; it returns nothing directly.
        /// </summary>
        void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes);
    }
}
