using VELSANIA.Core.ResourcesData.Model;
using System;

namespace VELSANIA.Core.ResourcesData.Controller.SimpleObject
{
    /// <summary>
    /// OnData and OnDataFailed carry the same SimpleObjectEventArgs, so one handler can serve both
    /// events.
    /// </summary>
    public interface ISimpleObjectController
    {
        // Occurs when variable got from the server 
        event Action<object, SimpleObjectEventArgs> OnData;

        // Occurs when variable got from the server for failed
        event Action<object, SimpleObjectEventArgs> OnDataFailed;

        // Execute data loading before raising OnData event.
        event Action<object> OnDataLoading;

        // DataMode, CapitionMode, DescriptionMode, CaptionDescriptionMode, DescriptionCaptionMode
        SimpleObjectDataMode DataMode { get; }

        // DisplayMode -< Mode1,Mode2, Mode3
        SimpleObjectDisplayMode DisplayMode { get; }

        /// <summary>
        /// Invokes when request is made
        /// </summary>
        /// <param name="origin">Target type (Eg: Contact, Cow, Equipment...)</param>
        /// <param name="location">Target location id</param>
        void GetData(string origin, string location);

        /// <summary>
        /// Cancels the request
        /// </summary>
        void CancelRequests();

        /// <summary>
        /// Return key value display
        /// </summary>
        string GetKeyValueDisplay(SimpleObjectData data);

        /// <summary>
        /// Return caption
        /// </summary>
        string GetCaption(SimpleObjectData data);

        /// <summary>
        /// Return subcaption display
        /// </summary>
        string GetSubCaption(SimpleObjectData data);
    }

    /// <summary>
    /// Caption is 0, the value of an unset SimpleObjectDataMode.
    /// </summary>
    public enum SimpleObjectDataMode
    {
        Caption,
        Description,
        CapDesc,
        DescCap
    }

    /// <summary>
    /// Type1 is 0, the value of an unset SimpleObjectDisplayMode.
    /// </summary>
    public enum SimpleObjectDisplayMode
    {
        Type1,
        Type2,
        Type3
    }
}
