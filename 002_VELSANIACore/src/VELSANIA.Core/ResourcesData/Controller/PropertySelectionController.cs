using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Unlike IKeyInfosSelectionController, this has no IsShowAdvanced or
    /// ShowBasicAdvancedSelection; local keys are still added and removed by string.
    /// </summary>
    public interface IPropertySelectionController
    {
        // Get Metadata Ids Events
        event EventHandler<PropertySelectionGetEventArgs> OnGetData;

        // Get Metadata Ids ChangeEvents
        event EventHandler<PropertySelectionSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Request Metadata Ids Even
        void GetData();

        // Set Metadata Ids Method
        void SetData(IEnumerable<string> selectedMetadataIds);

        // Add key for local keys
        void AddLocalKey(string key);

        // Remove key for local keys
        void RemoveLocalKey(string key);
    }
}
