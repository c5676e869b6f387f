/*
 * Adapter that holds the selectable object entries offered by an object input.
 */
using System.Collections.Generic;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    internal interface IObjectInputAdapter
    {
        List<ListItemSelectable<SimpleObjectData>> Datas { get; set; }
    }
}
