/*
 * Describes one history record: a location, a key category and name, a string value and its
 * timestamp.
 */
using System;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.History.Core.Model
{
    public interface IHistory
    {
        string LocationId { get; set; }
        string KeyInfoCategory { get; set; }
        string KeyInfoName { get; set; }
        string Value { get; set; }
        DateTime TimeStamp { get; set; }
    }
}
