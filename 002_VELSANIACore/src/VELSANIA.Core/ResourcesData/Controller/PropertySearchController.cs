using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Mirrors IKeyInfosSearchCriteriaController with property event arguments; the selected ids
    /// are strings in both.
    /// </summary>
    public interface IPropertySearchCriteriaController
    {
        // Get Metadata Ids Events
        event EventHandler<PropertySearchCriteriaGetEventArgs> OnGetData;

        // Get Metadata Ids ChangeEvents
        event EventHandler<PropertySearchCriteriaSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Request Metadata Ids Even
        void GetData();

        // Set Data Ids Method
        void SetData(IEnumerable<string> selectedMetadataIds);
    }
}
