using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using android.slidingmenu.lib;
using AndroidHost;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.Location;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using VELSANIA.UI.RichObject.KeyInfoReorder;
using VELSANIA.UI.RichObject.KeyInfoSelector;
using VELSANIA.UI.RichObject.PropertyDetail;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The pickers and inputs the plugins open, on the phone after the demo login: each opened as the app opens it
    /// (a setpoint through KeyValueSetPointHelper and SwitchContent, a dialog shown on the running activity with its
    /// target fragment), what a user types or picks, and what reaches the screen that opened it.
    /// </summary>
    [Collection("app")]
    public class InputsTests
    {
        /// <summary>
        /// The screen that opened the input: hears Save (or the dialog's buttons, the location picked).
        /// </summary>
        class Opener : Android.Support.V4.App.Fragment, BaseInputFragment.IBaseInputListener, LocationTreeSelectionFragment.ILocationSelectionListener,
            NumericV2InputDialog.INumericV2InputDialogListener, DateTimeInputDialogFragment.IDateTimeInputDialogListener, EnumInputDialogFragment.IEnumInputDialogListener
        {
            public readonly List<string> Heard = new List<string>();
            public int Id;

            public Opener()
            {
                Id = FragmentsEventManager.Instance.RegisterTargetListener(this);
            }

            public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e) => Heard.Add(e.NewValue + " | " + e.NewDisplayValue);
            public void OnSaveClicked(object sender, LocationTreeSelectionFragment.LocationSelectionEventArgs e) => Heard.Add(e.SelectedLocationId);
            public void NumericV2InputDialogPositiveClick(int position, int section, int row, NumericV2InputDialog dialog) => Heard.Add("OK " + dialog.Value);
            public void NumericV2InputDialogNegativeClick(int position, int section, int row, NumericV2InputDialog dialog) => Heard.Add("Cancel");
            public void DateTimeInputDialogPositiveClick(int position, int section, int row, DateTimeInputDialogFragment dialog) => Heard.Add("OK " + new DateTime(dialog.Value).ToString("s"));
            public void DateTimeInputDialogNegativeClick(int position, int section, int row, DateTimeInputDialogFragment dialog) => Heard.Add("Cancel");
            public void EnumInputDialogPositiveClick(int position, int section, int row, EnumInputDialogFragment dialog) => Heard.Add("OK " + dialog.GetNewValue() + " " + dialog.GetNewDisplayValue());
            public void EnumInputDialogNegativeClick(int position, int section, int row, EnumInputDialogFragment dialog) => Heard.Add("Cancel");
        }

        /// <summary>
        /// A plugin's key-info selection and order (no plugin of the repo hands one to these screens): four climate keys,
        /// one of them advanced; what the screens hand back is heard.
        /// </summary>
        class KeyInfos : IKeyInfosSelectionController, IKeyInfosReorderController
        {
            public readonly List<string> Heard = new List<string>();
            EventHandler<KeyInfosReorderGetEventArgs> onOrder;

            static IEnumerable<KeyInfosView> All => new[] { "Temperature/Inside", "Temperature/Outside", "Air/Humidity", "Air/Ventilation" }.Select(n => n.Split('/'))
                .Select(n => new KeyInfosView { Id = n[1], Name = n[1], Category = "C", DisplayCategory = "Climate", Group = n[0], DisplayGroup = n[0], DisplayName = n[1], Advanced = n[1] == "Ventilation" });

            public event EventHandler<KeyInfosSelectionGetEventArgs> OnGetData;
            public event EventHandler<KeyInfosSelectionSetEventArgs> OnSetData;
            public event EventHandler OnLoading;
            event EventHandler<KeyInfosReorderGetEventArgs> IKeyInfosReorderController.OnGetData { add { onOrder += value; } remove { onOrder -= value; } }
            event EventHandler<KeyInfosReorderSetEventArgs> IKeyInfosReorderController.OnSetData { add { } remove { } }

            public bool IsShowAdvanced { get; set; } = true;
            public bool ShowBasicAdvancedSelection => true;

            public void GetData() => OnGetData?.Invoke(this, new KeyInfosSelectionGetEventArgs(this)
            {
                Data = All.Select(k => new KeyInfosSelectionView { Id = k.Id, Category = k.Category, DisplayCategory = k.DisplayCategory, Group = k.Group, DisplayGroup = k.DisplayGroup, DisplayName = k.DisplayName, Advanced = k.Advanced, IsSelected = k.Id == "Inside" }).ToList()
            });

            void IKeyInfosReorderController.GetData() => onOrder?.Invoke(this, new KeyInfosReorderGetEventArgs(this) { Data = All.Select(k => new BaseSelectedKeyInfosView(k)).ToList() });
            public void SetData(IEnumerable<string> selectedKeyInfoIds) => Heard.Add(string.Join(",", selectedKeyInfoIds));
            public void SetData(IEnumerable<BaseSelectedKeyInfosView> keyInfos) => Heard.Add(string.Join(",", keyInfos.Select(k => k.Id)));
            public void AddLocalKey(string key) => Heard.Add("+" + key);
            public void RemoveLocalKey(string key) => Heard.Add("-" + key);
        }

        static string Open(Phone phone, Func<BaseFragment> input)
        {
            phone.Activity.RunOnUiThread(() => AppState.Instance.CurrentActivity.SwitchContent(input(), BaseSlidingActivity.EChangeFragmentType.addToBackStack));
            return Run(phone, "screen");
        }

        static string Show(Phone phone, Android.Support.V4.App.DialogFragment dialog, Opener opener)
        {
            phone.Activity.RunOnUiThread(() =>
            {
                dialog.SetTargetFragment(opener, 0);
                dialog.Show(AppState.Instance.CurrentActivity.SupportFragmentManager, "input");
            });
            return Run(phone, "screen");
        }

        static BaseInputFragment Setpoint(string valueType, string value, string min, string max, Opener opener, KeyValueSetPointHelper helper = null)
        {
            var keyInfo = new KeyInfosView { DisplayName = "Temperature setpoint", Description = "The wanted inside temperature", ValueType = valueType, StepPoint = 1 };
            var keyValue = new ObjKeyValueData { Value = value, Min = min, Max = max, UnitSymbol = "°C", Precision = 1, TypeDescriptor = "VentilationMode" };
            return (helper ?? new KeyValueSetPointHelper(false)).GetSetPointFragment("", "Demo Farm 1.H0", "", keyInfo, keyValue, opener?.Id ?? 0);
        }

        [Fact]
        public void NumericSetpoint_RefusesAValueOutOfRange_AndHandsTheSavedValueToTheScreenThatOpenedIt()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var opener = new Opener();
                var screen = Open(phone, () => Setpoint("Numeric", "20", "10", "30", opener));
                Assert.Contains("{NumericInputFragment}", screen);
                Assert.Contains("#action_bar_txt_title \"Temperature setpoint\"", screen);
                Assert.Contains("EditText #txtValue \"20.0\"", screen);
                Assert.Contains("TextView #txtMin \"10 °C\"", screen);
                Assert.Contains("TextView #txtMax \"30 °C\"", screen);

                screen = Run(phone, "type txtValue 35", "tap Save_Input");
                Assert.Contains("ImageButton #Save_Input \"Save\" (disabled)", screen);
                Assert.Contains("#txtWarning \"The value is out of range.\"", screen);
                Assert.Empty(opener.Heard);

                screen = Run(phone, "type txtValue 25", "tap btnMore", "tap Save_Input");
                Assert.Contains("EditText #txtValue \"26.0\"", screen);
                Assert.Equal(new[] { "26 | 26.0 °C" }, opener.Heard);

                Assert.DoesNotContain("{NumericInputFragment}", Run(phone, "back"));
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void SetpointHelpers_OpenTheInputOfTheValueType_AndRefuseValuesTheyCannotRead()
        {
            TestApp.ConnectToDemoFarm();
            Assert.IsType<StringInputFragment>(Setpoint("String", "House", "2", "5", null));
            Assert.IsType<BooleanInputFragment>(Setpoint("Boolean", "true", null, null, null));
            Assert.IsType<EnumInputFragment>(Setpoint("Enumeration", "1", null, null, null));
            Assert.IsType<DateTimeInputFragment>(Setpoint("Datetime", "2024-05-10T08:30:00Z", "2024-05-01T00:00:00Z", "2024-05-31T00:00:00Z", null));
            Assert.Equal(30m, ((NumericInputFragment)Setpoint("Numeric", "45", "10", "30", null)).Value);
            Assert.Equal(20m, ((NumericInputFragment)Setpoint("Numeric", "20", "10", "Infinity", null)).Value);
            // A value is out of range only beyond a limit that is set
            Assert.True(KeyValueDataHelper.CheckMinMax(ValueDataType.Numeric, "25", "0", ""));
            Assert.True(KeyValueDataHelper.CheckMinMax(ValueDataType.Numeric, "-5", "", "30"));
            Assert.False(KeyValueDataHelper.CheckMinMax(ValueDataType.Numeric, "35", "", "30"));

            foreach (var (type, value, min, error) in new[] {
                ("Boolean", "on", null, ErrorType.PropertyMissingOrInvalid),
                ("Numeric", "20", "low", ErrorType.PropertyMissingOrInvalid),
                ("Date", "someday", "2024-05-01", ErrorType.PropertyMissingOrInvalid),
                ("Object", "a", null, ErrorType.InvalidParameters),
                ("Array", "[]", null, ErrorType.InvalidParameters) })
            {
                var helper = new KeyValueSetPointHelper(false);
                Assert.Null(Setpoint(type, value, min, "2024-05-31", null, helper));
                Assert.Equal((int)error, helper.ErrData.Code);
            }

            var change = new MasterChangesTable { Id = 3, NewValue = "21.5", LastUpdate = "2024-05-10T08:30:00Z" };
            var properties = new BaseObjProperty<MasterChangesTable>[] { new ChangeLogNewValueProperty(), new ChangeLogLastUpdateProperty() };
            foreach (var property in properties)
            {
                property.Initialize();
                property.Obj = change;
            }
            Assert.IsType<StringInputFragment>(new PropertySetpointHelper<MasterChangesTable>(false).GetSetPointFragment(properties[0], 0));
            Assert.IsType<DateTimeInputFragment>(new PropertySetpointHelper<MasterChangesTable>(false).GetSetPointFragment(properties[1], 0));
            TestApp.Disconnect();
        }

        [Fact]
        public void TextDateAndListInputs_RefuseValuesOutsideTheirLimits_AndSaveTheirValueInTheServersForm()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var opener = new Opener();
                Open(phone, () => Setpoint("String", "House", "2", "5", opener));
                var screen = Run(phone, "type txtValue House 1", "tap Save_Input");
                Assert.Contains("ImageButton #Save_Input \"Save\" (disabled)", screen);
                Assert.Contains("#txtWarning \"The value is out of the allowed range.\"", screen);
                Run(phone, "type txtValue H1", "tap Save_Input", "back");

                screen = Open(phone, () => Setpoint("Datetime", "2024-05-10T08:30:00Z", "2024-05-01T00:00:00Z", "2024-05-31T00:00:00Z", opener));
                Assert.Contains("Button #btnDate \"5/10/2024\"", screen);
                Assert.Contains("Button #btnTime \"10:30", Run(phone, "tap btnTimeZone", "dialog Europe/Berlin"));
                screen = Run(phone, "tap btnDate", "dialog 2024-06-02", "dialog OK", "tap Save_Input");
                Assert.Contains("ImageButton #Save_Input \"Save\" (disabled)", screen);
                Assert.Contains("#txtWarning \"The value is out of the allowed range.\"", screen);
                Run(phone, "tap btnDate", "dialog 2024-05-20", "dialog OK", "tap btnTime", "dialog 17:45", "dialog OK", "tap Save_Input", "back");

                screen = Open(phone, () => Setpoint("Enumeration", "1", null, null, opener));
                Assert.Contains("[1] CheckedTextView \"Minimum\" [x]", screen);
                Run(phone, "item list 2", "tap Save_Input");

                Assert.Equal(3, opener.Heard.Count);
                Assert.Equal("H1 | H1", opener.Heard[0]);
                Assert.StartsWith("2024-05-20T17:45:00", opener.Heard[1]);
                Assert.Equal("2 | Tunnel", opener.Heard[2]);
            }
            TestApp.Disconnect();
        }
        [Fact]
        public void DateTimeRange_RefusesAStartAfterTheEnd()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var opener = new Opener();
                Open(phone, () =>
                {
                    var range = DateTimeRangeInputFragment.NewInstance(new DateTime(2024, 5, 1), new DateTime(2024, 5, 10), new DateTime(2024, 1, 1), new DateTime(2024, 12, 31),
                        new DateTime(2024, 5, 1), new DateTime(2024, 5, 10), false, DateTimeRangeInputFragment.OperateType.FronAndTo);
                    range.SavedEventListenerId = opener.Id;
                    return range;
                });
                var screen = Run(phone, "tap btnDateFrom", "dialog 2024-06-01", "dialog OK", "tap Save_Input");
                Assert.Contains("ImageButton #Save_Input \"Save\" (disabled)", screen);
                Assert.Contains("#txtWarning \"The start must be before the end.\"", screen);
                Assert.Empty(opener.Heard);

                screen = Run(phone, "tap btnDateTo", "dialog 2024-06-30", "dialog OK", "tap Save_Input");
                Assert.DoesNotContain("#txtWarning", screen);
                Assert.Single(opener.Heard);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void InputDialogs_RefuseANumberOutOfRange_AndHandTheirValueToTheTargetFragment()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var opener = new Opener();
                Show(phone, NumericV2InputDialog.NewInstance(20, 10, 30, 1, false, "°C", 0, 1, 2, "Temperature setpoint", "OK", "Cancel"), opener);
                var screen = Run(phone, "type InputDialog_NumericV2_EditText 35", "tap InputDialog_NumericV2_Button1");
                Assert.Contains("#InputDialog_NumericV2_Error \"Invalid input\"", screen);
                screen = Run(phone, "type InputDialog_NumericV2_EditText 25.46", "tap InputDialog_NumericV2_Button1");
                Assert.DoesNotContain("NumericV2InputDialog", screen);

                // A phone set to German takes a dot as the decimal point too
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Show(phone, NumericV2InputDialog.NewInstance(20, 10, 30, 1, false, "°C", 0, 1, 2, "Temperature setpoint", "OK", "Cancel"), opener);
                    Run(phone, "type InputDialog_NumericV2_EditText 21.5", "tap InputDialog_NumericV2_Button1");
                }
                finally
                {
                    CultureInfo.DefaultThreadCurrentCulture = null;
                }

                screen = Show(phone, DateTimeInputDialogFragment.NewInstance(new DateTime(2024, 5, 10, 8, 30, 0).Ticks, 0, 1, 2, null, "Weighing", "OK", "Cancel"), opener);
                Assert.Contains("DatePicker #InputDialog_Date_DatePickerCalendar 2024-05-10", screen);
                screen = Run(phone, "dialog 2024-06-01");
                Assert.Contains("TimePicker #InputDialog_Time_TimePicker 08:30", screen);
                Run(phone, "dialog 17:45", "tap InputDialog_Date_Button1");

                screen = Show(phone, EnumInputDialogFragment.NewInstance(0, 1, 2, "VentilationMode", "1", "Ventilation mode", "OK", "Cancel"), opener);
                Assert.Contains("[1] (x) TextView \"Minimum\"", screen);
                Run(phone, "dialog Tunnel", "dialog OK");

                Assert.Equal(new[] { "OK 25.5", "OK 21,5", "OK 2024-06-01T17:45:00", "OK 2 Tunnel" }, opener.Heard);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void LocationTree_CollapsesAndExpandsAFarm_AndHandsThePickedHouseOn()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var opener = new Opener();
                var screen = Open(phone, () =>
                {
                    var tree = LocationTreeSelectionFragment.NewInstance(0, new[] { "Farm", "House" }, null);
                    tree.SavedEventListenerId = opener.Id;
                    return tree;
                });
                Assert.Contains("#action_bar_txt_title \"Locations\"", screen);
                Assert.Contains("#location_tree_selection_row_txt_location \"House 3\"", screen);
                screen = Run(phone, "tap location_tree_selection_row_img_expand");
                Assert.DoesNotContain("House 1", screen);
                screen = Run(phone, "tap location_tree_selection_row_img_expand", "item location_tree_recycler 2");
                Assert.Contains("House 2", screen);
                Assert.Equal(new[] { "Demo Farm 1.H1" }, opener.Heard);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void KeyInfoSelector_GoesDownToAKey_TogglesIt_AndHidesAdvancedKeys_WhileReorderMovesADraggedKey()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var keyInfos = new KeyInfos();
                var screen = Open(phone, () => KeyInfosSelectFragment.NewInstance(keyInfos, "Columns"));
                Assert.Contains("#label \"Climate\"", screen);
                screen = Run(phone, "item list 0");
                Assert.Contains("#description \"Inside\"", screen);
                screen = Run(phone, "item list 0", "item list 1", "item list 0");
                Assert.Contains("#action_bar_txt_title \"Air\"", screen);
                Assert.Contains("#label \"Ventilation\"", screen);
                screen = Run(phone, "tap action_bar_right_indicator_image", "tap keyinfos_select_overflow_menu_chk_select");
                Assert.DoesNotContain("Ventilation", screen);
                Assert.Contains("#description \"Humidity, Ventilation\"", Run(phone, "back"));

                screen = Open(phone, () => KeyInfosReorderFragment.NewInstance(keyInfos, "Order"));
                Assert.Contains("[0] LinearLayout\n          TextView #ReorderKeyInfoListRow_Txt_Name \"Inside\"", screen);
                screen = Run(phone, "drag KeyInfoReorder_ListView 0 2");
                Assert.Contains("[2] LinearLayout\n          TextView #ReorderKeyInfoListRow_Txt_Name \"Inside\"", screen);
                Assert.Equal(new[] { "+Ventilation", "+Humidity", "Outside,Inside,Humidity,Ventilation", "Outside,Humidity,Inside,Ventilation" }, keyInfos.Heard);
            }
            TestApp.Disconnect();
        }
    }
}
