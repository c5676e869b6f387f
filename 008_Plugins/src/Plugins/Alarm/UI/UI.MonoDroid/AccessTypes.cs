namespace VELSANIA.Core
{
    /// <summary>
    /// What a user may do with a feature, as the feature checks take it (AlarmAcknowledgeFeature: 1 is multi-acknowledge).
    /// </summary>
    public static class AccessTypes
    {
        public const int ViewAndControl = 1;
    }
}
