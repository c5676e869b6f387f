/*
 * Contract for a batch record: name, location, state, day number and its generation, finish and
 * arrival times.
 */
using System;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IBatches
    {
        string Name { get;set;}
        string Location { get; set;}
        DateTime GenerationTime { get; set;}
        DateTime FinishTime { get; set; }
        string State { get; set;}
        int DayNo { get; set; }
        DateTime AnimalArrival { get; set; }


    }
}
