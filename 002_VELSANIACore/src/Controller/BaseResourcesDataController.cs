/*
 * Declares an empty abstract controller base and six event-argument classes, each passing a
 * caller-supplied user state up to BaseEventArgs. The Get variants carry result data for key-info
 * reorder, search-criteria and selection requests, while the matching Set variants carry nothing
 * beyond that state.
 */
using VELSANIA.Core.ResourcesData.Model;
using System.Collections.Generic;

namespace VELSANIA.Core.ResourcesData.Controller
{
    public abstract class BaseResourcesDataController
    {
        public BaseResourcesDataController()
        {
        }
    }


    public class KeyInfosReorderGetEventArgs : BaseEventArgs
    {
        public KeyInfosReorderGetEventArgs(object userState) : base(userState)
        {
        }


        public IEnumerable<BaseSelectedKeyInfosView> Data { get; set; }
    }

    public class KeyInfosReorderSetEventArgs : BaseEventArgs
    {
        public KeyInfosReorderSetEventArgs(object userState) : base(userState)
        {
        }
    }

    public class KeyInfosSearchCriteriaGetEventArgs : BaseEventArgs
    {
        public KeyInfosSearchCriteriaGetEventArgs(object userState) : base(userState)
        {
        }


        public IEnumerable<BaseSelectedKeyInfosView> Data { get; set; }
        /// <summary>
        /// Holds the chosen search keys alongside Data; it is set independently of Data and stays
        /// null unless assigned.
        /// </summary>
        public IEnumerable<string> SelectedSearchKey { get; set; }
    }

    public class KeyInfosSearchCriteriaSetEventArgs : BaseEventArgs
    {
        public KeyInfosSearchCriteriaSetEventArgs(object userState) : base(userState)
        {
        }
    }

    public class KeyInfosSelectionGetEventArgs : BaseEventArgs
    {
        public KeyInfosSelectionGetEventArgs(object userState) : base(userState)
        {
        }


        /// <summary>
        /// Selection results use KeyInfosSelectionView rather than the BaseSelectedKeyInfosView
        /// used by the reorder and search-criteria arguments.
        /// </summary>
        public IEnumerable<KeyInfosSelectionView> Data { get; set; }
    }

    public class KeyInfosSelectionSetEventArgs : BaseEventArgs
    {
        public KeyInfosSelectionSetEventArgs(object userState) : base(userState)
        {
        }
    }
}
