/*
 * Contract for a named, described link with a target Uri.
 */
using System;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyValuesHyperLinkData
    {
        string Name { get; set; }
        string Description { get; set; }
        string Uri { get; set; }
    }
}
