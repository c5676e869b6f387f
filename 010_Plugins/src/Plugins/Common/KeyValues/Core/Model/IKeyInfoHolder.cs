/*
 * Contract for an object that holds a list of key infos, has a display name and can summarise the
 * current selection as text.
 */
using System.Collections.Generic;
using Common.Data;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyInfoHolder
    {
        List<KeyInfoItem> KeyInfos { get; set; }

        string DisplayName { get; set; }

        string GetSelectedSummary();
    }
}
