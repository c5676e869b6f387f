using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Model;

namespace VELSANIA.Plugins.Layer.UI
{
    public class LayerDetailListView : ListView
    {
        public LayerDetailListView (Android.Content.Context context) : base(context)
        {
            Initialize();
        }

        public LayerDetailListView (Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // -1 means no selected item, and OnSizeChanged then leaves the scroll position alone.
            SelectedKvPosition = -1;
        }

        public int SelectedKvPosition { get; set; }

        /// <summary>
        /// When the list view is resized, that means our Drawer (summary) height has changed.
        /// We need to move our list to the last data position.
        /// </summary>
        protected override void OnSizeChanged (int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (SelectedKvPosition == -1)                
                return;

            View firstChild = GetChildAt(0);
            if (firstChild == null)
                return;

            // The first row's height is used as the top offset, so the selected row lands about
            // one row below the top.
            int padding = firstChild.Height;

            // If we are in the last items, be sure to stay there
            if (SelectedKvPosition > LastVisiblePosition)            
                SetSelectionFromTop(SelectedKvPosition, padding);

            // Not in last items, if the selected position is below the center, move it so it stays there
            else if (SelectedKvPosition >= PointToPosition(w/2, h))
                SetSelectionFromTop(SelectedKvPosition, padding);
        }
    }
}
