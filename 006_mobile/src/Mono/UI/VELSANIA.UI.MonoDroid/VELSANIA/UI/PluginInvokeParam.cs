using android.slidingmenu.lib;
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	/// <summary>
	/// What a UI plugin's Invoke gets: the activity to show its screen in, and how to switch to it.
	/// </summary>
	public class PluginInvokeParam
	{
		public PluginInvokeParam(BaseActivity activity, BaseSlidingActivity.EChangeFragmentType changeType)
		{
			Activity = activity;
			ChangeType = changeType;
		}

		public BaseActivity Activity { get; private set; }

		public BaseSlidingActivity.EChangeFragmentType ChangeType { get; private set; }
	}
}
