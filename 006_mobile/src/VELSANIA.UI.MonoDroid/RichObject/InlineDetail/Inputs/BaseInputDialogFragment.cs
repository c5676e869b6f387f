/*
 * Holds the position, section and row that identify which input a dialog edits, so subclasses can
 * pass them back to their listeners. AppendInputArgument writes them into the creation bundle,
 * OnCreate reads them back from saved state or Arguments, and OnSaveInstanceState writes them out
 * again so they survive recreation. Subclasses call base.OnCreate before they use mPosition,
 * mSection and mRow.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    public abstract class BaseInputDialogFragment : BaseDialogFragment
    {
        #region Static const
        protected static readonly string PARAMS_POSITION = "Position";
        protected static readonly string PARAMS_SECTION = "Section";
        protected static readonly string PARAMS_ROW = "Row";
        #endregion

        #region Fields
        protected int mPosition;
        protected int mSection;
        protected int mRow;
        #endregion

        #region Static Methods
        /// <summary>
        /// Adds to the given bundle and returns that same bundle, so it can be chained with
        /// AppendDialogArgument.
        /// </summary>
        public static Bundle AppendInputArgument(Bundle argument, int position, int section, int row)
        {
            argument.PutInt(PARAMS_POSITION, position);
            argument.PutInt(PARAMS_SECTION, section);
            argument.PutInt(PARAMS_ROW, row);
            return argument;
        }
        #endregion

        #region Fragment LifeCycle
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(PARAMS_POSITION, this.mPosition);
            outState.PutInt(PARAMS_SECTION, this.mSection);
            outState.PutInt(PARAMS_ROW, this.mRow);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state is read first; a missing key yields -1. With neither saved state nor
            // Arguments, the fields keep their default of 0.
            if (savedInstanceState != null)
            {
                this.mPosition = savedInstanceState.GetInt(PARAMS_POSITION, -1);
                this.mSection = savedInstanceState.GetInt(PARAMS_SECTION, -1);
                this.mRow = savedInstanceState.GetInt(PARAMS_ROW, -1);
            }
            else
            {
                if (Arguments != null)
                {
                    this.mPosition = Arguments.GetInt(PARAMS_POSITION, -1);
                    this.mSection = Arguments.GetInt(PARAMS_SECTION, -1);
                    this.mRow = Arguments.GetInt(PARAMS_ROW, -1);
                }
            }
        }
        #endregion
    }
}
