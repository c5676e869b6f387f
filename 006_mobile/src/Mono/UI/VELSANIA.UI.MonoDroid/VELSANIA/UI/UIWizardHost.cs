/*
 * Keeps a set of wizard pages and moves between them. Pages are registered with 1-based indexes
 * but stored under index minus one. Invoke shows a page through the activity given to Initialize.
 * ShowNextWizard and ShowPreviousWizard use CurrentWizard, CurrentUIPlugin and Info to step within
 * the plugin's pages, or hand off to the NextPluginWizard and PreviousPluginWizard callbacks at
 * its first and last pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Common.Plugins.PluginsHost;
using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;

namespace VELSANIA.UI
{
	public class UIWizardHost
    {
        private BaseActivity mActivity;

        public Action NextPluginWizard { get; set; }

        public Action PreviousPluginWizard { get; set; }

        public Action CompletePluginWizard { get; set; }

        public IUIWizard CurrentWizard { get; set; }

        public BaseUIPlugin CurrentUIPlugin { get; set; }

        private Dictionary<int, IUIWizard> WizardList { get; set; }

        public WizardInfo Info { get; set; }

        public UIWizardHost()
        {
            WizardList = new Dictionary<int, IUIWizard>();
        }

        /// <summary>
        /// Must be called before Invoke or either show method, since they all go through mActivity.
        /// </summary>
        public void Initialize(BaseActivity activity)
        {
            mActivity = activity;
        }

        public void UnInitialize()
        {
            mActivity = null;
        }

        public void Invoke(int childIndex)
        {
            // Valid indexes run from 1 to WizardCount, and anything outside that range throws;
            // page 1 is shown with NewRootFragment and every later page with NewFragment.
            if (IsIndexValid(childIndex))
            {
                if (childIndex == 1)
                {
                    mActivity.SwitchContent((global::android.slidingmenu.lib.ISlidingFragment)WizardList[childIndex - 1], global::android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.NewRootFragment);
                }
                else
                {
                    mActivity.SwitchContent((global::android.slidingmenu.lib.ISlidingFragment)WizardList[childIndex - 1], global::android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.NewFragment);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("childIndex");
            }
        }

        /// <summary>
        /// An index already in range replaces the page there; any other index adds a new entry, and
        /// the host sets itself as the page's WizardHost. With two pages, PutWizard(2, p) swaps
        /// page 2 and PutWizard(3, p) makes three pages.
        /// </summary>
        public void PutWizard(int childIndex, IUIWizard child)
        {
            if (IsIndexValid(childIndex))
            {
                RemoveWizard(childIndex);
            }

            WizardList.Add(childIndex - 1, child);
            child.WizardHost = this;
        }

        /// <summary>
        /// Indexes out of range are ignored; a removed page has its WizardHost cleared.
        /// </summary>
        public void RemoveWizard(int childIndex)
        {
            if (IsIndexValid(childIndex))
            {
                IUIWizard fragment = WizardList[childIndex - 1];
                if (fragment != null)
                {
                    fragment.WizardHost = null;
                    WizardList.Remove(childIndex - 1);
                }
            }
        }

        public int WizardCount
        {
            get
            {
                return WizardList.Count;
            }
        }

        public int TotalWizardCount
        {
            get
            {
                // Requires Info to be set first.
                return Info.TotalPagesCount;
            }
        }

        public void ShowPreviousWizard()
        {
            // This is the current page's offset from the plugin's first page. Above 0 it pops back
            // one page; at 0 it calls PreviousPluginWizard if set. For example, FirstWizardPage 3
            // and current index 3 give an offset of 0.
            if (CurrentWizard.CurrentWizardIndex - Info.FirstWizardPage > 0)
            {
                mActivity.PopBackStack();
            }
            else
            {
                if (PreviousPluginWizard != null) PreviousPluginWizard();
            }
        }

        public void ShowNextWizard()
        {
            // With FirstWizardPage 3 and WizardPageCount 2: at index 3 the offset 0 is below 1, so
            // page 4 is invoked; at index 4 the offset 1 is the last page, so NextPluginWizard
            // runs.
            if (CurrentWizard.CurrentWizardIndex - Info.FirstWizardPage < CurrentUIPlugin.WizardPageCount - 1)
            {
                Invoke(CurrentWizard.CurrentWizardIndex + 1);
            }
            else
            {
                if (NextPluginWizard != null) NextPluginWizard();
            }
        }

        private bool IsIndexValid(int index)
        {
            // True for 1 through WizardList.Count inclusive.
            return index > 0 && !(index > WizardList.Count);
        }
    }
}
