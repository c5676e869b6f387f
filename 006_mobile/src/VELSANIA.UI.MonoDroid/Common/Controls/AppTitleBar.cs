/*
 * A title bar layout inflated from app_title_bar that holds a title, an icon, back and indicator
 * images, a right button, a group for extra action buttons and a search text field. The Mode
 * property switches between normal display and search: normal shows the title and action group and
 * hides and clears the field; search hides them and shows the field with focus and the soft
 * keyboard. Taps, text changes and pre-IME keys are relayed through public events. The field shows
 * a search icon on its left when empty and a clear cross on its right when it has text. A tap on
 * the cross clears the field and raises EditTextCancelClick.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VELSANIA.Core.Resources.Strings;


namespace VELSANIA.UI.Common.Controls
{
    public class AppTitleBar : LinearLayout
    {
        private ImageView mImgIndicator,
                          mImgBack;

        private ImageView mImgActionBar;

        private TextView mTxtTitle;
        private ImageButton mBtnRight;

        private ViewGroup mActionBarControlGroup;
        /// <summary>
        /// This field is public, so callers can reach the search field directly as well as through
        /// SearchHint and SearchText.
        /// </summary>
        public EditTextEx EditTxt;

        public enum TitleBarMode
        {
            Normal = 0,
            Search = 1
        }

        public event Action<object, EventArgs> OnHomeButtonClicked;
        public event Action<object, EventArgs> OnRightButtonClicked;
        public event EventHandler<AppBarTextChangedEventArgs> EditTextChanged;
        public event EventHandler<string> EditTextKeyPreIme;
        public event Action<object, EventArgs> EditTextCancelClick;
        public event Action<object, EventArgs> TitlebarModechanged;

        /// <summary>
        /// These are the drawable ids that HandleEditTxtTextChanged swaps on the search field.
        /// </summary>
        private int mCrossIcon = Resource.Drawable.ic_menu_close_clear_cancel;  
        private int mSearchIcon = Resource.Drawable.ic_menu_search;
        private TitleBarMode mMode = TitleBarMode.Normal;

        public AppTitleBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with this as the root adds the layout's views as children, which lets the
            // FindViewById calls below find them.
            LayoutInflater.From(context).Inflate(Resource.Layout.app_title_bar, this);

            LinearLayout controlGroup = (LinearLayout)FindViewById(Resource.Id.action_bar_icon_group);
            // A tap anywhere in the icon group, not only on the icon, raises OnHomeButtonClicked.
            controlGroup.Click += new EventHandler(HandleHomeClick);

            mImgBack = FindViewById<ImageView>(Resource.Id.action_bar_back_image);
            mImgIndicator = FindViewById<ImageView>(Resource.Id.action_bar_indicator_image);
            mImgActionBar = (ImageView)FindViewById(Resource.Id.action_bar_icon);

            mBtnRight = (ImageButton)FindViewById(Resource.Id.action_bar_right_indicator_image);
            mBtnRight.Click += new EventHandler(HandleRightClick);

            mTxtTitle = FindViewById<TextView>(Resource.Id.action_bar_txt_title);
            mTxtTitle.Text = Strings.Main_Title;

            mActionBarControlGroup = (ViewGroup)FindViewById(Resource.Id.action_bar_control_group);

            // EditText
            EditTxt = FindViewById<EditTextEx>(Resource.Id.action_bar_txt_edit);
            EditTxt.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(HandleEditTxtTextChanged);
            EditTxt.Touch += new EventHandler<View.TouchEventArgs>(HandleEditTxtTouch);
            EditTxt.KeyPreIme += new EventHandler<string>(HandleKeyPreIme);
            
            // mMode already starts as Normal, so the setter's change check skips everything here.
            // No visibility or keyboard changes happen and no event is raised during construction.
            Mode = TitleBarMode.Normal;

        }

        public TitleBarMode Mode
        {
            get
            {
                return mMode;
            }
            set
            {
                // Assigning the current mode is a no-op, so the keyboard is not shown again and
                // TitlebarModechanged is not raised twice.
                if (mMode != value)
                {
                    mMode = value;

                    if (mMode == TitleBarMode.Normal)
                    {
                        mTxtTitle.Visibility = ViewStates.Visible;
                        mActionBarControlGroup.Visibility = ViewStates.Visible;

                        StartEdit(false);
                    }
                    else if (mMode == TitleBarMode.Search)
                    {
                        mTxtTitle.Visibility = ViewStates.Gone;
                        mActionBarControlGroup.Visibility = ViewStates.Gone;

                        StartEdit(true);
                    }

                    if (TitlebarModechanged != null)
                    {
                        TitlebarModechanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public string SearchHint
        {
            get
            {
                return EditTxt.Hint;
            }
            set
            {
                EditTxt.Hint = value;
            }
        }

        /// <summary>
        /// Reads and writes go through EditTextEx's on-screen display text methods instead of the
        /// Text property.
        /// </summary>
        public string SearchText
        {
            get
            {
                return EditTxt.GetOnScreenDisplayText();
            }
            set
            {
                EditTxt.SetOnScreenDisplayText(value);
            }
        }

        public void SetTitle(int resId)
        {
            if (mTxtTitle != null)
            {
                mTxtTitle.SetText(resId);
            }
        }

        public void SetTitle(string title)
        {
            if (mTxtTitle != null)
            {
                mTxtTitle.Text = title;
            }
        }

        public void SetTitleColor (Color titleColor)
        {
            if (mTxtTitle != null)
            {
                mTxtTitle.SetTextColor(titleColor);
            }
        }

        public void SetTitleCenter()
        {
            if (mTxtTitle != null)
            {
                mTxtTitle.Gravity = GravityFlags.Center;
            }
        }

        public void SetTitleIconVisible(bool visible)
        {
            if (visible)
            {
                mImgActionBar.Visibility = ViewStates.Visible;
            }
            else
            {
                mImgActionBar.Visibility = ViewStates.Gone;
            }
        }

        public void SetIcon(int resId)
        {
            mImgActionBar.SetImageResource(resId);
        }

        /// <summary>
        /// Returns null when the layout has no action_bar_control_group. Otherwise it appends a
        /// button after any existing ones, with the width taken from the dimension resource and a
        /// height of -1, which is MATCH_PARENT. The padding of 6 is in raw pixels.
        /// </summary>
        public ImageButton AddActionItem(int id, int iconResId, string desc, EventHandler handler)
        {

            ViewGroup controlGroup = (ViewGroup)FindViewById(Resource.Id.action_bar_control_group);
            if (controlGroup == null)
            {
                return null;
            }
            ImageButton imgControlBtn = new ImageButton(Context);

            // This id is what SetActionItemState later uses to find the button.
            imgControlBtn.Id = id;
            imgControlBtn.LayoutParameters = new ViewGroup.LayoutParams((int)Resources.GetDimension(Resource.Dimension.AppTitleBar_Button_Width), -1);
            imgControlBtn.SetPadding(6, 0, 6, 0);
            imgControlBtn.SetImageResource(iconResId);
            imgControlBtn.SetBackgroundResource(Resource.Drawable.app_title_button_bg);
            imgControlBtn.SetScaleType(ImageView.ScaleType.Center);
            imgControlBtn.ContentDescription = desc;

            imgControlBtn.Click += handler;
            controlGroup.AddView(imgControlBtn);

            return imgControlBtn;
        }

        /// <summary>
        /// The id must belong to an ImageButton inside this bar; an unknown id is ignored because
        /// FindViewById returns null.
        /// </summary>
        public void SetActionItemState(int id, bool isEnable)
        {
            ImageButton imgControlBtn = (ImageButton)FindViewById(id);
            if (imgControlBtn != null)
            {
                imgControlBtn.Clickable = isEnable;
                imgControlBtn.Enabled = isEnable;
            }
        }

        public void SetLeftIndicatorState(ViewStates state)
        {
            mImgIndicator.Visibility = state;
        }

        public void SetBackIndicatorState(ViewStates state)
        {
            mImgBack.Visibility = state;
        }

        public void SetRightIndicatorState(ViewStates state)
        {
            mBtnRight.Visibility = state;
        }

        /// <summary>
        /// The state argument selects search (true) or normal (false). The keyboard service is
        /// fetched on each call, and hiding the keyboard uses the field's window token.
        /// </summary>
        private void StartEdit(bool state)
        {
            InputMethodManager imm = (InputMethodManager) Context.GetSystemService(Context.InputMethodService);
            if (state)
            {
                EditTxt.Visibility = ViewStates.Visible;
                EditTxt.RequestFocus();
                imm.ShowSoftInput(EditTxt, ShowFlags.Implicit);

            }
            else
            {
                EditTxt.Visibility = ViewStates.Gone;
                EditTxt.ClearFocus();
                // Clearing the field means a later switch to search starts empty.
                EditTxt.SetOnScreenDisplayText(String.Empty);
                imm.HideSoftInputFromWindow(EditTxt.ApplicationWindowToken, HideSoftInputFlags.None);
            }
        }

        protected void NotifyEditTextCancelClick()
        {
            if (EditTextCancelClick != null)
            {
                EditTextCancelClick(this, EventArgs.Empty);
            }
        }

        void HandleHomeClick(object sender, EventArgs e)
        {
            if (OnHomeButtonClicked != null)
            {
                OnHomeButtonClicked(sender, e);
            }
        }

        void HandleRightClick(object sender, EventArgs e)
        {
            if (OnRightButtonClicked != null)
            {
                OnRightButtonClicked(sender, e);
            }
        }

        void HandleEditTxtKeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.KeyCode == Keycode.Back)
            {
                Mode = TitleBarMode.Normal;
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Subscribers receive the new text before the icons are updated.
        /// </summary>
        void HandleEditTxtTextChanged(object sender, TextChangedEventArgs e)
        {
            if (EditTextChanged != null)
            {
                EditTextChanged(sender, new AppBarTextChangedEventArgs() { Text = e.Text.ToString() });
            }

            if (EditTxt.GetOnScreenDisplayText().Length > 0)
            {
                // The arguments are left, top, right and bottom drawable ids, where 0 means none.
                // With text present, only the clear cross is shown, on the right.
                EditTxt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, mCrossIcon, 0);
            }            
            else
            {
                EditTxt.SetCompoundDrawablesWithIntrinsicBounds(mSearchIcon, 0, 0, 0);
            }
        }

        void HandleEditTxtTouch(object sender, View.TouchEventArgs e)
        {
            float x = e.Event.GetX();
            Drawable[] drawables = EditTxt.GetCompoundDrawables();
            // Index 2 is the right compound drawable, which exists only after
            // HandleEditTxtTextChanged has set the cross.
            if (drawables != null && drawables[2] != null)
            {
                Drawable rightDrawable = drawables[2];
                // The hit area is the rightmost drawable-width strip of the field. For example,
                // with a field width of 400 and a cross width of 48, touches at x greater than 352
                // clear the text.
                if (x > (EditTxt.Width - rightDrawable.Bounds.Width()))
                {
                    EditTxt.SetOnScreenDisplayText(String.Empty);
                    NotifyEditTextCancelClick();
                    e.Handled = true;                    
                    return;
                }
            }
            // Touches elsewhere stay unhandled, so the field keeps its normal touch behavior such
            // as cursor placement.
            e.Handled = false;            
        }

        void HandleKeyPreIme(object sender, string e)
        {
            if (EditTextKeyPreIme != null)
            {
                EditTextKeyPreIme(sender, e);
            }
        }
    }

    /// <summary>
    /// This is the payload for EditTextChanged and carries the field's text as a string.
    /// </summary>
    public class AppBarTextChangedEventArgs
    {
        public string Text
        {
            get;
            set;
        }
    }
}
