using System;
using System.Collections.Generic;
using Common.Data;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Climate.Core.Controller.ClimateDetail
{
    /// <summary>
    /// The climate values of a display group in each house (the pages of the climate detail screen).
    /// </summary>
    public class ClimateDetailController : KeyValuesDetailController<ClimateRowData, ClimateCellData>
    {
        public event Action<object, ClimateEventArgs> OnClimateData;
        public event Action<object> OnClimateDataLoading;

        public ClimateSetting Settings { get; private set; }

        public ClimateDetailController(string displayGroup)
            : base(ClimatePlugin.KEYINFO_CATEGORY, displayGroup)
        {
            Settings = ClimateSetting.Instance;
            Settings.Initialize();
            KeyInfoLevel = Settings.ShowAdvancedKeyInfo ? KeyInfoLevel.Advanced : KeyInfoLevel.Basic;
        }

        protected override void RaiseDataLoading()
        {
            if (OnClimateDataLoading != null)
                OnClimateDataLoading(this);
        }

        protected override void RaiseData(ResultState state, ErrorData errData, List<IKeyValuesRowData> rows)
        {
            if (OnClimateData != null)
                OnClimateData(this, new ClimateEventArgs(this) { State = state, ErrData = errData, ClimateTableData = new ClimateDataSet { Rows = rows } });
        }
    }
}
