/*
 * Contract for one key value reading at a location. It carries the value with its timestamp,
 * description, display icon and color, and unit details. It also holds a precision and a Min and
 * Max range, which is paired with the HasMinMax flag.
 */
using System;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IKeyValues
    {
        string Guid { get; set; }
        string LocationGuid { get; set; }
        string KeyInfo { get; set; }
        string Value { get; set; }
        DateTime TimeStamp { get; set; }
        string Description { get; set; }
        string Icon { get; set; }
        string Color { get; set; }
        string Unit { get; set; }
        string UnitDirection { get; set; }
        string UnitId { get; set; }
        int Precision { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        bool HasMinMax { get; set; }

    }
}
