/*
 * Adapter that holds the selectable enum values offered by an enum input.
 */
using System.Collections.Generic;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    internal interface IEnumInputAdapter
    {
        List<ListItemSelectable<EnumValuesTable>> Datas { get; set; }
    }
}
