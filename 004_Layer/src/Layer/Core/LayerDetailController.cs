using System;
using System.Collections.Generic;
using Common.Data;
using VELSANIA.Core.Error;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Controller.LayerDetail
{
    /// <summary>
    /// The layer production values of a display group in each house (the pages of the layer detail screen).
    /// </summary>
    public class LayerDetailController : KeyValuesDetailController<LayerRowData, LayerCellData>
    {
        public event Action<object, LayerEventArgs> OnLayerData;
        public event Action<object> OnLayerDataLoading;

        public LayerSetting Settings { get; private set; }

        public LayerDetailController(string displayGroup)
            : base(LayerPlugin.KEYINFO_CATEGORY, displayGroup)
        {
            Settings = LayerSetting.Instance;
            Settings.Initialize();
            KeyInfoLevel = Settings.ShowAdvancedKeyInfo ? KeyInfoLevel.Advanced : KeyInfoLevel.Basic;
        }

        protected override void RaiseDataLoading()
        {
            if (OnLayerDataLoading != null)
                OnLayerDataLoading(this);
        }

        protected override void RaiseData(ResultState state, ErrorData errData, List<IKeyValuesRowData> rows)
        {
            if (OnLayerData != null)
                OnLayerData(this, new LayerEventArgs(this) { State = state, ErrData = errData, LayerTableData = new LayerDataSet { Rows = rows } });
        }
    }
}
