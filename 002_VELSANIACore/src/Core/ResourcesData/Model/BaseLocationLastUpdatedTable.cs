namespace VELSANIA.Core.ResourcesData.Model
{
    /// <summary>
    /// Narrows a last-updated row to one origin and location.
    /// </summary>
    public abstract class BaseLocationLastUpdatedTable : BaseLastUpdatedTable
    {
        public string Origin { get; set; }

        public string LocationId { get; set; }
    }
}
