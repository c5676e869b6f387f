/*
 * Builds a fragment's view from an inflater, a parent, saved state and a layout resource id.
 */
using Android.OS;
using Android.Views;

namespace VELSANIA.UI
{
    public interface IFragmentViewWrapper
    {
        Android.Views.View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId);
    }
}
