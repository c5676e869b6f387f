using System;

namespace VELSANIA.Core.ResourcesData.Controller.ObjectSetpoint
{
    /// <summary>
    /// ObjectSetpoint Controller Interface
    /// </summary>
    public interface IObjectSetpointController
    {
        // Occurs when variable got from the server 
        event Action<object, bool> OnData;

        // Execute data loading before raising OnData event.
        event Action<object> OnDataLoading;

        /// <summary>
        /// Invokes when request is made
        /// </summary>
        void GetData();

        /// <summary>
        /// Cancels the request
        /// </summary>
        void CancelRequests();
    }
}
