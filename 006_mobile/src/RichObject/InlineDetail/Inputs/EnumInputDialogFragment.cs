using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Picks one value of an enumeration in a dialog; its target fragment hears which button closed it.
    /// </summary>
    public class EnumInputDialogFragment : BaseInputDialogFragment
    {
        public interface IEnumInputDialogListener
        {
            void EnumInputDialogPositiveClick(int position, int section, int row, EnumInputDialogFragment dialog);

            void EnumInputDialogNegativeClick(int position, int section, int row, EnumInputDialogFragment dialog);
        }

        private const string PARAMS_TYPE = "EnumType";
        private const string PARAMS_VALUE = "EnumValue";

        private List<EnumValuesTable> mValues;
        private int mSelected = -1;

        public static EnumInputDialogFragment NewInstance(int position, int section, int row, string enumType, string value,
            string title, string positiveText, string negativeText)
        {
            var bundle = AppendInputArgument(new Bundle(), position, section, row);
            bundle.PutString(PARAMS_TYPE, enumType);
            bundle.PutString(PARAMS_VALUE, value);
            return new EnumInputDialogFragment { Arguments = AppendDialogArgument(bundle, title, positiveText, negativeText) };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var type = Arguments.GetString(PARAMS_TYPE);
            var value = savedInstanceState?.GetString(PARAMS_VALUE) ?? Arguments.GetString(PARAMS_VALUE);
            mValues = CoreManager.Instance.ServerDb.DbAccess.Query<EnumValuesTable>(new EnumValuesTable().GetQueryForType(type));
            mSelected = mValues.FindIndex(v => v.Value.ToString() == value);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(PARAMS_VALUE, GetNewValue());
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var listener = TargetFragment as IEnumInputDialogListener;
            var builder = new Android.App.AlertDialog.Builder(Activity);
            builder.SetTitle(GetTitle(Activity));
            builder.SetSingleChoiceItems(mValues.Select(v => v.DisplayName).ToArray(), mSelected, (sender, e) => mSelected = e.Which);
            builder.SetPositiveButton(GetPositiveText(Activity), (sender, e) => listener?.EnumInputDialogPositiveClick(mPosition, mSection, mRow, this));
            builder.SetNegativeButton(GetNegativeText(Activity), (sender, e) => listener?.EnumInputDialogNegativeClick(mPosition, mSection, mRow, this));
            return builder.Create();
        }

        public string GetNewValue()
        {
            return mSelected < 0 ? string.Empty : mValues[mSelected].Value.ToString();
        }

        public string GetNewDisplayValue()
        {
            return mSelected < 0 ? string.Empty : mValues[mSelected].DisplayName;
        }
    }
}
