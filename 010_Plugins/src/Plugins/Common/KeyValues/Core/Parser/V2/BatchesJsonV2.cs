/*
 * Key names for the version-2 batches JSON. ROOT names the array of batch entries, and the other
 * constants name the fields read from each entry, such as the times, state and day number.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2
{
    public class BatchesJsonV2
    {
        public static readonly string ROOT = "items";
        public static readonly string ID = "id";
        public static readonly string NAME = "name";
        public static readonly string LOCATION = "location";
        public static readonly string GENERATION_TIME = "generationtime";
        public static readonly string START_TIME = "starttime";
        public static readonly string STATE = "state";
        public static readonly string DAY_NO = "dayno";
        public static readonly string ANIMAL_ARRIVAL = "animalarrival";
        public static readonly string FINISH_TIME = "finishtime";
    }
}
