/*
 * Content fragment for the change-log summary screen, with a left menu, a right menu and a title.
 * A ChangeLogSummaryController is created only on a fresh start. When saved state is present,
 * OnCreate creates no controller.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.ChangeLog.Summary;

namespace VELSANIA.UI.Main.ChangeLog.Summary
{
    public class ChangeLogSummaryFragment : BaseChangeLogSummaryFragment<ChangeLogSummarySelectedMetadatasTable>
    {
        public static ChangeLogSummaryFragment NewInstance()
        {
            return new ChangeLogSummaryFragment();
        }
       
        public ChangeLogSummaryFragment()
        {
            // With RetainInstance false, Android destroys and re-creates the fragment on
            // configuration changes. That is why OnCreate can receive saved state.
            RetainInstance = false;
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {

            }
            else
            {
                // mController is assigned only on this path, after the base OnCreate has run.
                mController = new ChangeLogSummaryController();
            }
        }
    }
}
