/*
 * Dialog listing hyperlink entries from Data in a ListView backed by SurveyCameraListAdapter.
 * Tapping a row opens that entry's Uri with a view intent. Data has to be set on the instance
 * after NewInstance; it is not put into the arguments or the saved state. A recreated dialog
 * therefore has no Data, and OnResume dismisses it.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using Android.OS;
using VELSANIA.UI;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System.Collections.Generic;
using Android.Views;

namespace VELSANIA.Plugins.Survey.UI
{
    /// <summary>
    /// Camera Dialog
    /// </summary>
    public class SurveyCameraDialog : BaseDialogFragment
    {
        /// <summary>
        /// Tag string for showing and finding this dialog.
        /// </summary>
        public const string BUNDLE_CAMERA_TAG = "SurveyCameraDialog";

        /// <summary>
        /// Not kept across recreation; OnResume dismisses the dialog while it is null.
        /// </summary>
        public IList<IKeyValuesHyperLinkData> Data { get; set; }
        private AlertDialog.Builder mDialogBuilder;

        private AlertDialog mDialog;

        /// <summary>
        /// The title goes into Arguments through CreateDialogArgument; the other two values are
        /// passed as null.
        /// </summary>
        public static SurveyCameraDialog NewInstance(string title)
        {
            SurveyCameraDialog dialog = new SurveyCameraDialog();
            dialog.Arguments = BaseDialogFragment.CreateDialogArgument(title, null, null);
            return dialog;
        }

        /// <summary>
        /// Protected, so instances are made through NewInstance.
        /// </summary>
        protected SurveyCameraDialog()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Guard that there is data to display
            if (Data == null)
            {
                // Runs after the dialog is shown, so a dialog without data closes right away.
                this.Dismiss();
            }
        }

        /// <summary>
        /// handle opening the link when clicking item
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The adapter wraps each entry as a Java object, and ToNetObject unwraps it again.
            ListView parent = (ListView)e.Parent;
            IKeyValuesHyperLinkData keyValueHyperLink = JavaTypeConverter
                .ToNetObject<IKeyValuesHyperLinkData>(parent.Adapter.GetItem(e.Position));
            if (keyValueHyperLink == null)
            {
                return;
            }

            // Entries with a null or empty Uri are ignored. Otherwise Android picks an app for the
            // view intent.
            if (!string.IsNullOrEmpty(keyValueHyperLink.Uri))
            {
                var uri = Android.Net.Uri.Parse(keyValueHyperLink.Uri);
                if (uri != null)
                {
                    Intent intent = new Intent(Intent.ActionView, uri);
                    this.Activity.StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        /// <returns>The dialog.</returns>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            mDialogBuilder = new AlertDialog.Builder(this.Activity);

            // Without Data, the dialog still builds with only a title and a close button.
            if (Data != null)
            {
                mDialogBuilder.SetView(GetCamerasListView(Data));
            }

            mDialogBuilder.SetTitle(GetTitle(this.Activity));
            // The handler does nothing, because an AlertDialog closes itself when one of its
            // buttons is pressed.
            mDialogBuilder.SetNeutralButton(Strings.App_Dialog_Close, (o, e) =>
            {
            });

            mDialog = mDialogBuilder.Create();
            return mDialog;
        }

        /// <summary>
        /// get view for keyvalue hyperlinks data
        /// </summary>
        /// <returns>The perform category list view.</returns>
        private View GetCamerasListView(IList<IKeyValuesHyperLinkData> data)
        {
            // The list is built in code; its adapter reads the same list as Data, and row taps go
            // to HandleItemClick.
            ListView lv = new ListView(this.Activity);
            lv.Adapter = new SurveyCameraListAdapter(this.Activity, data);
            lv.ItemClick += new System.EventHandler<AdapterView.ItemClickEventArgs>(HandleItemClick);

            return lv;
        }
    }
}
