using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Same shape as IPropertySearchCriteriaController apart from the event argument types; both
    /// pass selected ids as strings.
    /// </summary>
    public interface IKeyInfosSearchCriteriaController
    {
        // Get KeyInfoIds Events
        event EventHandler<KeyInfosSearchCriteriaGetEventArgs> OnGetData;

        // Set KeyInfoIds ChangeEvents
        event EventHandler<KeyInfosSearchCriteriaSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Request KeyInfoIds Even
        void GetData();

        // Set KeyInfoIds Method
        void SetData(IEnumerable<string> selectedKeyInfoIds);
    }
}
