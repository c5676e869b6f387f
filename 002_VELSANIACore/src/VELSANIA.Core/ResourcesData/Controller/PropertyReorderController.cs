using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// SetData takes whole ObjMetadata objects in a List, where the other property controllers take
    /// id strings.
    /// </summary>
    public interface IPropertyReorderController
    {
        // Get Metadata Ids Events
        event EventHandler<PropertyReorderGetEventArgs> OnGetData;

        // Get Metadata Ids ChangeEvents
        event EventHandler<PropertyReorderSetEventArgs> OnSetData;

        // Execute data loading before raising OnData event.
        event EventHandler OnLoading;

        // Request Metadata Ids Even
        void GetData();

        // Set Metadata Ids Method
        void SetData(List<ObjMetadata> selectedMetadatas);
    }
}
