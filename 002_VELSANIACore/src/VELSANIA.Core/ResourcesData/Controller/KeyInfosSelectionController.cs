using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Adds IsShowAdvanced, ShowBasicAdvancedSelection and the local-key methods to the search
    /// controller's members. Only IsShowAdvanced is settable.
    /// </summary>
    public interface IKeyInfosSelectionController
    {
        // Get KeyInfoIds Events
        event EventHandler<KeyInfosSelectionGetEventArgs> OnGetData;

        // Set KeyInfoIds ChangeEvents
        event EventHandler<KeyInfosSelectionSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Show Advance display or not
        bool IsShowAdvanced { get; set; }

        // True if this control Implement show Basic/Advanced buttons
        bool ShowBasicAdvancedSelection { get; }

        // Request KeyInfoIds Even
        void GetData();

        // Set KeyInfoIds Method
        void SetData(IEnumerable<string> selectedKeyInfoIds);

        // Add key for local keys
        void AddLocalKey(string key);

        // Remove key for local keys
        void RemoveLocalKey(string key);
    }
}
