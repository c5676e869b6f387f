/*
 * Flat object reference: object id, origin, location id and a validity flag, all settable.
 */
namespace VELSANIA.Core.ResourcesData.Model
{
    public interface IFlatObject
    {
        #region Properties

        string ObjId { get; set; }

        string ObjOrigin { get; set; }

        string LocationId { get; set; }

        bool Valid { get; set; }

        #endregion Properties
    }
}
