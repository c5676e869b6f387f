using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// SetData takes BaseSelectedKeyInfosView items, while the search and selection controllers
    /// take plain id strings.
    /// </summary>
    public interface IKeyInfosReorderController
    {
        // Get KeyInfoIds Events
        event EventHandler<KeyInfosReorderGetEventArgs> OnGetData;

        // Set KeyInfoIds ChangeEvents
        event EventHandler<KeyInfosReorderSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Request KeyInfoIds Even
        void GetData();

        // Set KeyInfoIds Method
        void SetData(IEnumerable<BaseSelectedKeyInfosView> keyInfos);
    }
}
