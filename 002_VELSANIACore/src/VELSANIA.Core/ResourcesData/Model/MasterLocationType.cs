/*
 * Masterdata location kinds; NotLocationType is zero, so an unset value means no location type.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    #region Masterdata Location Type

    // Masterdata LocationType
    public enum SystemLocationType
    {
        NotLocationType,
        House,
        Section,
        Pen
    }

    #endregion Masterdata Location Type
}
