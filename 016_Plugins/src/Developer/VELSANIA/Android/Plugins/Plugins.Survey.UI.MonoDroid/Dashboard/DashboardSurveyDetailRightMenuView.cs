/*
 * Lists the three kinds of row in the survey detail right menu: a header, a plain menu row and a
 * row with a toggle.
 */
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using static Android.Views.View;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;
using static Android.Bluetooth.BluetoothClass;

namespace VELSANIA.Plugins.Survey.UI
{
    /// <summary>
    /// No values are assigned, so Header is 0, MenuRow is 1 and MenuToggleRow is 2.
    /// </summary>
    public enum DashboardSurveyDetailRightMenuViewType
    {
        Header,
        MenuRow,
        MenuToggleRow
    }
}
