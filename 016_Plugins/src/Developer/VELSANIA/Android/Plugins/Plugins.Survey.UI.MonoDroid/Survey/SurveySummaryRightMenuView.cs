using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;

using static Android.Views.View;
using VELSANIA.Core.Application.Interface;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.Survey.Core.Helper;
using static Android.Bluetooth.BluetoothClass;
using VELSANIA.Framework;

namespace VELSANIA.Plugins.Survey.UI
{
	public enum SurveySummaryRightMenuViewType
	{
		Header,
		MenuRow,
		MenuToggleRow
	}
}
