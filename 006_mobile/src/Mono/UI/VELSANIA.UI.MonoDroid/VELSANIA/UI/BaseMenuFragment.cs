/*
 * Abstract base for menu fragments. It disables sliding-menu touch by default and offers
 * RunOnUiThread helpers that run inline on the thread captured in OnCreate and post to a handler
 * otherwise. It also resolves the hosting BaseActivity, even for nested fragments.
 */
using System;
using Android.OS;
using android.slidingmenu.lib;
using Android.Support.V4.App;
using Java.Lang;
using VELSANIA.UI.Main;
using VELSANIA.Core.Error;

namespace VELSANIA.UI
{
    public abstract class BaseMenuFragment : Fragment, IMenuFragment
	{
		/// <summary>
		/// Bound to the looper of the thread that constructs the fragment.
		/// </summary>
		private Handler mHandler = new global::Android.OS.Handler();
		private System.Threading.Thread mUiThread = null;


		/// <summary>
		/// TouchModeの初期値を取得します。
		/// </summary>
		/// <value>The touch mode.</value>
		public virtual int TouchMode
		{
			get
			{
				return SlidingMenu.TouchModeNone;
			}
		}

		/// <summary>
		/// アクティビティ起動時に呼ばれます。
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Until this runs mUiThread is null, so every RunOnUiThread call made earlier is
			// posted rather than run inline.
			mUiThread = System.Threading.Thread.CurrentThread;
		}

		/// <summary>
		/// 指定のアクションをUIスレッドで実行します。
		/// </summary>
		/// <param name="action">Action.</param>
		public void RunOnUiThread(Action action)
		{
			System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;
			if (currentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action();
			}
		}

		/// <summary>
		/// 指定のアクションをUIスレッドで実行します。
		/// </summary>
		/// <param name="action">Action.</param>
		public void RunOnUiThread(IRunnable action)
		{
			System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;
			if (currentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action.Run();
			}
		}

		/// <summary>
		/// この Fragment の Parent Activity を返却する.
		/// </summary>
		/// <value>The parent activity.</value>
		public BaseActivity ParentActivity
		{
			get
			{
                // A nested fragment takes its parent fragment's activity. The cast throws
                // InvalidCastException when the host is not a BaseActivity, and an unattached
                // fragment yields null.
                if(this.ParentFragment != null)
				    return (BaseActivity)this.ParentFragment.Activity;
				
                return (BaseActivity)this.Activity;
			}
		}
    }
}
