/*
 * Provides the fallback detail page that the pager adapter uses when no plugin page exists for a
 * record or a position is out of range. It shows the base page's list, and its edit and setpoint
 * methods do nothing.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;

using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Main.ChangeLog;
using Java.Lang;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    public class NullChangeLogDetailPageFragment : BaseChangeLogDetailPageFragment
    {
        /// <summary>
        /// Sets the properties directly on a fresh instance, so no arguments Bundle is involved.
        /// Setting ObjectId here also clears IsLoaded when the id differs from the default.
        /// </summary>
        public static NullChangeLogDetailPageFragment NewInstance(int objectId, int position, bool isCurrentPage, bool canUpdate)
        {
            NullChangeLogDetailPageFragment frag = new NullChangeLogDetailPageFragment();
            frag.ObjectId = objectId;
            frag.Position = position;
            frag.IsCurrentPage = isCurrentPage;
            frag.CanUpdate = canUpdate;
            return frag;
        }

        public NullChangeLogDetailPageFragment()
        {
            // Not retained, so this page is rebuilt along with its parent instead of surviving
            // configuration changes.
            RetainInstance = false;
            IsContentFragment = false;
        }

        public override void ShowEditScreen()
        {
            //cannot do implementation
        }

        protected override void UpdateSetpointData(string newValue, string newDisplay)
        {
            //cannot do implementation
        }
    }
}
