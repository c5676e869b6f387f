/*
 * Event data for the summary grid; the constructor creates an empty GridDataSet so the controller
 * can fill Columns and Sections directly.
 */
using VELSANIA.Core.Grid;
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.Core.Main.ChangeLog.Summary
{
    public class ChangeLogSummaryEventArgs : BaseEventArgs
    {
        #region Public Properties
        public GridDataSet Data { get; set; }
        #endregion


        #region Constructor
        public ChangeLogSummaryEventArgs(object userState)
            : base(userState)
        {
            Data = new GridDataSet();
        }
        #endregion
    }
}
