/*
 * Empty holder type with only a parameterless constructor and no state.
 */
using Android.Views;
using Android.Widget;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardWidgetViewHolder
    {
        public DashboardWidgetViewHolder()
        {

        }
    }
}
