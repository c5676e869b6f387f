using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Simple object input dialog fragment.
    /// </summary>
    public class SimpleObjectInputDialogFragment : BaseInputDialogFragment
    {
        /// <summary>
        /// Object input dialog listener.
        /// </summary>
        public interface IObjectInputDialogListener
        {
            /// <summary>
            /// Raises the input dialog positive event.
            /// </summary>
            /// <param name="position">Position.</param>
            /// <param name="section">Index section.</param>
            /// <param name="row">Index row.</param>
            /// <param name="dialog">Dialog.</param>
            void ObjectInputDialogPositiveClick(int position, int section, int row, SimpleObjectInputDialogFragment dialog);

            /// <summary>
            /// Raises the input dialog negative event.
            /// </summary>
            /// <param name="position">Position.</param>
            /// <param name="section">Index section.</param>
            /// <param name="row">Index row.</param>
            /// <param name="dialog">Dialog.</param>
            void ObjectInputDialogNegativeClick(int position, int section, int row, SimpleObjectInputDialogFragment dialog);
        }

        /// <summary>
        /// Selection mode.
        /// </summary>
        public enum SelectionMode
        {
            Single = 0,
            Multiple = 1
        }

        /// <summary>
        /// Listener.
        /// </summary>
        SimpleObjectInputDialogFragment.IObjectInputDialogListener mListener;

        /// <summary>
        /// Title textview.
        /// </summary>
        TextView mTitleTextView;

        /// <summary>
        /// Title image.
        /// </summary>
        ImageView mTitleImage;

        /// <summary>
        /// Recycler view.
        /// </summary>
        Android.Support.V7.Widget.RecyclerView mRecyclerView;

        /// <summary>
        /// Top Button
        /// </summary>
        Button mButton1;

        /// <summary>
        /// Bottom Button
        /// </summary>
        Button mButton2;

        /// <summary>
        /// Progress bar.
        /// </summary>
        ProgressBar mProgressBar;

        /// <summary>
        /// Controller
        /// </summary>
        protected ISimpleObjectController mController;

        /// <summary>
        /// Adapter.
        /// </summary>
        ObjectInputAdapter mAdapter;

        /// <summary>
        /// OriginId
        /// </summary>
        string mOriginId;

        /// <summary>
        /// LocationId
        /// </summary>
        string mLocationId;

        /// <summary>
        /// Saved Id
        /// </summary>
        int mControllerSavedId;

        /// <summary>
        /// Minimun available to be selected.
        /// </summary>
        int mMin = -1;

        /// <summary>
        /// Maximum available to be selected.
        /// </summary>
        int mMax = -1;

        /// <summary>
        /// Adapter data scroll X.
        /// </summary>
        int mScrollX = -1;

        /// <summary>
        /// Adapter data scroll Y.
        /// </summary>
        int mScrollY = -1;

        /// <summary>
        /// Loading
        /// </summary>
        bool mIsLoading;

        /// <summary>
        /// Item value that is selected
        /// </summary>
        string mObjectValue = string.Empty;

        /// <summary>
        /// Items.
        /// </summary>
        List<ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>> mObjects;

        /// <summary>
        /// Parameter origin id.
        /// </summary>
        protected static readonly string PARAMS_ORIGIN_ID = "OriginId";

        /// <summary>
        /// Parameter location id.
        /// </summary>
        protected static readonly string PARAMS_LOCATION_ID = "LocationId";

        /// <summary>
        /// Parameter object value.
        /// </summary>
        protected static readonly string PARAMS_OBJECT_VALUE = "ObjectValue";

        /// <summary>
        /// Parameter min.
        /// </summary>
        protected static readonly string PARAMS_MIN = "Min";

        /// <summary>
        /// Parameter max.
        /// </summary>
        protected static readonly string PARAMS_MAX = "Max";

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>The mode.</value>
        SimpleObjectInputDialogFragment.SelectionMode Mode
        {
            get
            {
                // Only a maximum of exactly 1 means single selection. Any other value, including
                // the -1 default and 0, means multiple.
                return mMax == 1 ? SimpleObjectInputDialogFragment.SelectionMode.Single : SimpleObjectInputDialogFragment.SelectionMode.Multiple;
            }
        }

        /// <summary>
        /// Gets the selected count.
        /// </summary>
        /// <value>The selected count.</value>
        private int SelectedCount
        {
            get
            {
                int count = 0;
                // This walks the whole list on each call, and the click handler can call it more
                // than once per tap.
                foreach (ListItemSelectable<SimpleObjectData> selectable in mObjects)
                {
                    if (selectable.IsSelected)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MOB.UI.RichObject.InlineDetail.Inputs.SimpleObjectInputDialogFragment"/> is loading.
        /// </summary>
        /// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
        public bool IsLoading
        {
            get
            {
                return mIsLoading;
            }

            set
            {
                // The UI is refreshed only when the value actually changes.
                if (mIsLoading != value)
                {
                    mIsLoading = value;
                    UpdateUiIsLoading();
                }
            }
        }

        /// <summary>
        /// Sets the item value that is selected
        /// </summary>
        /// <value>Item value</value>
        public string ObjectValue
        {
            get
            {
                // While the list is empty, the stored value is returned. Once rows exist, the
                // first selected row's Tag.Id is returned, or an empty string when none is
                // selected. In multiple mode only the first selection is reported. The setter only
                // changes the stored value, so after rows are loaded it does not change the
                // selection.
                if (Objects != null && Objects.Count > 0)
                {
                    var item = Objects.Where(x => x.IsSelected).FirstOrDefault();
                    return (item == null || item.Equals(default(KeyValuePair<string, ListItemSelectable<SimpleObjectData>>))) ? string.Empty : item.Tag.Id;
                }
                else
                {
                    return mObjectValue;
                }
            }
            set { mObjectValue = value; }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public List<ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>> Objects
        {
            get
            {
                return mObjects;
            }

            protected set
            {
                // This is a reference comparison. Changing the contents of the same list does not
                // refresh the adapter.
                if (mObjects != value)
                {
                    mObjects = value;
                    UpdateUiDatas();
                }
            }
        }

        #region UI Updates

        /// <summary>
        /// Updates the user interface title text.
        /// </summary>
        protected void UpdateUiTitleText()
        {
            // Each UI update is posted to the UI thread and applied only while resumed, because
            // views and handlers are only wired up between OnResume and OnPause.
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mTitleTextView.Text = GetTitle(Activity);
                }
            });
        }

        /// <summary>
        /// Updates the user interface title image resource.
        /// </summary>
        protected virtual void UpdateUiTitleImageResource()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (mTitleImageResource != -1)
                    {
                        mTitleImage.Visibility = ViewStates.Visible;
                        mTitleImage.SetImageResource(mTitleImageResource);
                    }
                    else
                    {
                        mTitleImage.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        /// <summary>
        /// Updates the user interface is loading.
        /// </summary>
        protected virtual void UpdateUiIsLoading()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = mIsLoading ? ViewStates.Visible : ViewStates.Gone;
                }
            });
        }

        /// <summary>
        /// Updates the UI data.
        /// </summary>
        void UpdateUiDatas()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // The adapter keeps its own list, which is emptied and refilled from Objects
                    // on each refresh.
                    mAdapter.Datas.Clear();
                    mAdapter.Datas.AddRange(Objects);
                    mAdapter.NotifyDataSetChanged();
                }
            });
        }

        #endregion UI updates

        /// <summary>
        /// Init the specified position, sectionIndex, rowIndex, originId, locationId, objectValue, controller, title, positiveButtonText and negativeButtonText.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="sectionIndex">Section index.</param>
        /// <param name="rowIndex">Row index.</param>
        /// <param name="originId">Origin id.</param>
        /// <param name="locationId">Location id.</param>
        /// <param name="objectValue">Object value.</param>
        /// <param name="controller">Controller.</param>
        /// <param name="title">Title.</param>
        /// <param name="positiveButtonText">Positive button text.</param>
        /// <param name="negativeButtonText">Negative button text.</param>
        public static SimpleObjectInputDialogFragment NewInstance(int position, int sectionIndex, int rowIndex, string originId, string locationId, string objectValue, ISimpleObjectController controller, string title, string positiveButtonText, string negativeButtonText)
        {
            SimpleObjectInputDialogFragment fragment = new SimpleObjectInputDialogFragment();
            // Null button texts fall back to the shared OK and Cancel strings, so both buttons are
            // shown by default.
            positiveButtonText = positiveButtonText ?? Core.Resources.Strings.Strings.App_Dialog_Ok;
            negativeButtonText = negativeButtonText ?? Core.Resources.Strings.Strings.App_Dialog_Cancel;

            Bundle bundle = new Bundle();
            bundle = BaseDialogFragment.AppendDialogArgument(bundle, title, positiveButtonText, negativeButtonText, null);
            bundle = BaseInputDialogFragment.AppendInputArgument(bundle, position, sectionIndex, rowIndex);
            // Minimum 0 and maximum 1 give single selection that the user may clear.
            bundle = SimpleObjectInputDialogFragment.AppendArgument(bundle, originId, locationId, objectValue, 0, 1);

            fragment.mController = controller;
            fragment.Arguments = bundle;
            
            return fragment;
        }

        /// <summary>
        /// Appends the argument.
        /// </summary>
        /// <returns>The argument.</returns>
        /// <param name="bundle">Bundle.</param>
        /// <param name="originId">Origin id.</param>
        /// <param name="locationId">Location id.</param>
        /// <param name="objectValue">Object value.</param>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Max.</param>
        public static Bundle AppendArgument(Bundle bundle, string originId, string locationId, string objectValue, int min, int max)
        {
            // These keys are the same as the saved-state keys, so OnCreate reads identical names
            // from either bundle.
            bundle.PutString(PARAMS_ORIGIN_ID, originId);
            bundle.PutString(PARAMS_LOCATION_ID, locationId);
            bundle.PutString(PARAMS_OBJECT_VALUE, objectValue);
            bundle.PutInt(PARAMS_MIN, min);
            bundle.PutInt(PARAMS_MAX, max);
            return bundle;
        }

        /// <summary>
        /// Raises the save instance state event.
        /// </summary>
        /// <param name="outState">Out state.</param>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Offsets are read only while the view exists. Otherwise the last known values are
            // saved, which are -1 if never set.
            if (mRecyclerView != null)
            {
                mScrollX = mRecyclerView.ComputeHorizontalScrollOffset();
                mScrollY = mRecyclerView.ComputeVerticalScrollOffset();
            }

            outState.PutInt("mScrollX", mScrollX);
            outState.PutInt("mScrollY", mScrollY);

            outState.PutString(PARAMS_ORIGIN_ID, mOriginId);
            outState.PutString(PARAMS_LOCATION_ID, mLocationId);
            // The current selection is saved, not the original value, so a choice not yet
            // confirmed survives recreation.
            outState.PutString(PARAMS_OBJECT_VALUE, ObjectValue);

            outState.PutInt(PARAMS_MIN, mMin);
            outState.PutInt(PARAMS_MAX, mMax);

            // The controller is not part of the arguments bundle. It survives recreation only
            // through this save and the matching restore in OnCreate.
            mControllerSavedId = SaveManagedObject(outState, mController, mControllerSavedId);
            outState.PutInt("mControllerSavedId", mControllerSavedId);
        }
        /// <summary>
        /// Raises the create event.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The target fragment must implement IObjectInputDialogListener, or this cast throws.
            // Both button handlers call the listener.
            mListener = (SimpleObjectInputDialogFragment.IObjectInputDialogListener)TargetFragment;
            // The list must exist before OnCreateDialog builds the adapter with it.
            mObjects = new List<ListItemSelectable<Core.ResourcesData.Model.SimpleObjectData>>();

            if (savedInstanceState != null)
            {
                mScrollX = savedInstanceState.GetInt("mScrollX");
                mScrollY = savedInstanceState.GetInt("mScrollY");

                mOriginId = savedInstanceState.GetString(PARAMS_ORIGIN_ID);
                mLocationId = savedInstanceState.GetString(PARAMS_LOCATION_ID);
                mObjectValue = savedInstanceState.GetString(PARAMS_OBJECT_VALUE);

                mMin = savedInstanceState.GetInt(PARAMS_MIN);
                mMax = savedInstanceState.GetInt(PARAMS_MAX);
                mControllerSavedId = savedInstanceState.GetInt("mControllerSavedId");

                mController = (ISimpleObjectController)RestoreManagedData(savedInstanceState, mControllerSavedId);
            }
            else
            {
                mOriginId = Arguments.GetString(PARAMS_ORIGIN_ID);
                mLocationId = Arguments.GetString(PARAMS_LOCATION_ID);
                mObjectValue = Arguments.GetString(PARAMS_OBJECT_VALUE);
                mMin = Arguments.GetInt(PARAMS_MIN);
                mMax = Arguments.GetInt(PARAMS_MAX);
            }
        }

        /// <summary>
        /// Raises the create dialog event.
        /// </summary>
        /// <returns>The create dialog.</returns>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(Activity);
            View view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_object, null, false);

            mTitleImage = view.FindViewById<ImageView>(Resource.Id.ObjectInputDialog_Icon);
            mTitleTextView = view.FindViewById<TextView>(Resource.Id.ObjectInputDialog_Title);
            mRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.ObjectInputDialog_InputPanel_RecyclerView);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ObjectInputDialog_ProgressBar);
            mButton1 = view.FindViewById<Button>(Resource.Id.ObjectInputDialog_Button1);
            mButton2 = view.FindViewById<Button>(Resource.Id.ObjectInputDialog_Button2);

            // These are buttons inside the custom layout, not AlertDialog buttons. Each one is
            // hidden when neither a text nor a resource id (-1 means none) was given.
            if (mPositiveButtonText != null || mPositiveButtonTextResId != -1)
            {
                mButton1.Text = GetPositiveText(Activity);
                mButton1.Visibility = ViewStates.Visible;
            }
            else
            {
                mButton1.Visibility = ViewStates.Gone;
            }

            if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
            {
                mButton2.Text = GetNegativeText(Activity);
                mButton2.Visibility = ViewStates.Visible;
            }
            else
            {
                mButton2.Visibility = ViewStates.Gone;
            }

            mAdapter = new ObjectInputAdapter(mObjects);
            mRecyclerView.SetAdapter(mAdapter);
            mRecyclerView.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(Activity, Android.Support.V7.Widget.LinearLayoutManager.Vertical, false));
            mRecyclerView.AddItemDecoration(new Android.Support.V7.Widget.DividerItemDecoration(Activity, Android.Support.V7.Widget.DividerItemDecoration.Vertical));
            mRecyclerView.OffsetChildrenHorizontal(mScrollX);
            mRecyclerView.OffsetChildrenVertical(mScrollY);
            builder.SetView(view);

            return builder.Create();
        }

        /// <summary>
        /// Raises the resume event.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // These UI updates are skipped while the fragment is not resumed, so they are repeated
            // here to show any state that changed while paused.
            UpdateUiTitleText();
            UpdateUiTitleImageResource();
            UpdateUiIsLoading();
            UpdateUiDatas();

            // Every handler added here is removed in OnPause. Keep the two lists paired, or
            // handlers will be added again on each resume.
            mAdapter.ItemRowClicked += Adapter_ItemClicked;

            mButton1.Click += Button1_Click;
            mButton2.Click += Button2_Click;
            mController.OnData += HandleOnData;
            mController.OnDataLoading += HandleOnDataLoading;
            mController.OnDataFailed += HandleOnDataFailed;

            // Data is fetched again on every resume.
            LoadData();
        }

        /// <summary>
        /// Raises the pause event.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            mAdapter.ItemRowClicked -= Adapter_ItemClicked;

            mButton1.Click -= Button1_Click;
            mButton2.Click -= Button2_Click;

            mController.OnData -= HandleOnData;
            mController.OnDataLoading -= HandleOnDataLoading;
            mController.OnDataFailed -= HandleOnDataFailed;
        }

        /// <summary>
        /// Adapter items on item clicked.
        /// </summary>
        /// <param name="position">Position.</param>
        void Adapter_ItemClicked(int position)
        {
            if (Mode == SimpleObjectInputDialogFragment.SelectionMode.Single)
            {
                // With a minimum of one, tapping the only selected row is ignored, so single mode
                // can never drop to zero selections. With a minimum of zero, the same tap clears
                // the selection.
                if (SelectedCount == mMin && mMin == 1 && mObjects[position].IsSelected)
                {
                    return;
                }

                bool previousSelectedValue = mObjects[position].IsSelected;

                // Every selected row is cleared first. The tapped row then gets the opposite of
                // its old state, so tapping the selected row deselects it and tapping another row
                // moves the selection. Old and new positions are both notified. The tapped
                // position can be listed twice, which only repeats a redraw.
                var addPositionsAfter = DeselectAll();
                mObjects[position].IsSelected = !previousSelectedValue;
                addPositionsAfter.Add(position);
                foreach (int itemPosition in addPositionsAfter)
                {
                    mAdapter.NotifyItemChanged(itemPosition);
                }
            }
            else if (Mode == SimpleObjectInputDialogFragment.SelectionMode.Multiple)
            {
                // A row can be selected only while the count is below mMax, but a selected row can
                // always be deselected. For example, with a maximum of 3 and 3 selected, tapping
                // an unselected row does nothing. When mMax is 0 or -1 no new row can be selected.
                // mMin is not checked here, so deselecting can go below it.
                if (SelectedCount < mMax || mObjects[position].IsSelected)
                {
                    mObjects[position].IsSelected = !mObjects[position].IsSelected;
                    mAdapter.NotifyItemChanged(position);
                }                
            }
        }

        /// <summary>
        /// Deselect all.
        /// </summary>
        /// <returns>The all.</returns>
        private List<int> DeselectAll()
        {
            // Returns the indexes that were selected, so the caller notifies only the rows that
            // changed.
            List<int> itemsChanged = new List<int>();

            for (int i = 0; i < mObjects.Count; i++)
            {
                if (mObjects[i].IsSelected)
                {
                    mObjects[i].IsSelected = false;
                    itemsChanged.Add(i);
                }
            }

            return itemsChanged;
        }

        /// <summary>
        /// Button1 user has clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">event argument.</param>
        void Button1_Click(object sender, EventArgs e)
        {
            // The listener is called before Dismiss, so it can still read GetNewValue and
            // GetNewDisplayValue from this dialog.
            mListener.ObjectInputDialogPositiveClick(mPosition, mSection, mRow, this);
            Dismiss();
        }

        /// <summary>
        /// Button2 user has clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">event argument.</param>
        void Button2_Click(object sender, EventArgs e)
        {
            mListener.ObjectInputDialogNegativeClick(mPosition, mSection, mRow, this);
            Dismiss();
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        void LoadData()
        {
            // The flag is raised before the request, so an OnData raised during GetData still
            // leaves it cleared.
            IsLoading = true;
            mController.GetData(mOriginId, mLocationId);
        }

        #region Controller handlers

        /// <summary>
        /// Event data loading.
        /// </summary>
        /// <param name="sender">Sender.</param>
        void HandleOnDataLoading(object sender)
        {
            IsLoading = true;
        }

        /// <summary>
        /// Event data failed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">event information.</param>
        void HandleOnDataFailed(object sender, SimpleObjectEventArgs e)
        {
            // Nao exibir mensagem de erro
            IsLoading = false;
        }

        /// <summary>
        /// Event data.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">event information.</param>
        void HandleOnData(object sender, SimpleObjectEventArgs e)
        {
            IsLoading = false;

            List<ListItemSelectable<SimpleObjectData>> source = new List<ListItemSelectable<SimpleObjectData>>();
            // The current choice must be read before Objects is replaced, because ObjectValue
            // reads from Objects once it holds rows. This keeps the user's pending selection when
            // the data is reloaded on resume. If the new data lacks that id, nothing is selected.
            string selectedValue = ObjectValue;

            foreach (var item in e.SimpleObjects)
            {
                bool isSelected = item.Id == selectedValue;
                source.Add(
                    new ListItemSelectable<VELSANIA.Core.ResourcesData.Model.SimpleObjectData>
                    {
                        Id = item.Id,
                        Caption = mController.GetCaption(item),
                        SubCaption = mController.GetSubCaption(item),
                        IsPreviousSelected = item.Id == mObjectValue,
                        IsSelected = isSelected,
                        Tag = item
                    }
                );
            }

            // A new list instance is assigned every time, so the reference check in the setter
            // always passes and the adapter is refreshed.
            this.Objects = source;
        }

        #endregion Controller handlers

        /// <summary>
        /// Gets the formatted list display value.
        /// </summary>
        /// <returns>The formatted list display value.</returns>
        /// <param name="collSelectable">Coll selectable.</param>
        protected virtual string GetFormattedListDisplayValue(IEnumerable<ListItemSelectable<SimpleObjectData>> collSelectable)
        {
            StringBuilder builder = new StringBuilder();

            // Captions of the selected rows are joined in list order with ", ". For example,
            // selected A and C give "A, C". No selection gives an empty string.
            foreach (var item in collSelectable)
            {
                if (item.IsSelected)
                {
                    if (builder.Length > 0)
                    {
                        builder.AppendFormat(", {0}", item.Caption);
                    }
                    else
                    {
                        builder.Append(item.Caption);
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <returns>The new value.</returns>
        public virtual string GetNewValue()
        {
            string value = ObjectValue;

            // A null or empty selection is reported as the string form of Guid.Empty instead of an
            // empty value.
            if (string.IsNullOrEmpty(value))
            {
                Guid guid = Guid.Empty;
                value = guid.ToString();
            }

            return value;
        }

        /// <summary>
        /// Gets the new display value.
        /// </summary>
        /// <returns>The new display value.</returns>
        public virtual string GetNewDisplayValue()
        {
            return GetFormattedListDisplayValue(Objects);
        }
    }
}
