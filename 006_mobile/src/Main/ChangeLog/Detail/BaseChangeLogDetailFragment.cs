using Android.OS;
using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;

using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    /**
     * Base fragment of the tab that pops up providing the
     * details of the change record.
     * 
     * This will serve as the base screen for displaying
     * changes for whatever plugin is displaying.  Each plugin
     * will need to implement its own screen that extends this.
     */
    public class BaseChangeLogDetailFragment : BaseFragment
    {
        /**
		 * Static tag used for transitioning
		 */
        #region Constants & Enums
        public static readonly string FRAGMENT_TAG = "ChangeLogDetailFragment";
        #endregion

        #region Constructors
        /// <summary>
        /// Kept parameterless and empty because Android recreates fragments through this
        /// constructor. Any state a subclass needs must come from arguments or the saved bundle,
        /// not from constructor parameters.
        /// </summary>
        public BaseChangeLogDetailFragment()
        {

        }
        #endregion

        #region Methods
        /**
		 * Called to display the editing screen
		 */
        protected virtual void HandleChangeLogEditClicked()
        {
        }
        #endregion
    }
}
