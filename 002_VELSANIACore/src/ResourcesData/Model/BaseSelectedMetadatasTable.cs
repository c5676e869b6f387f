/*
 * Abstract row keyed by string Id, holding a sort order and a searchable-column flag.
 */
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.ResourcesData.Model
{
    public abstract class BaseSelectedMetadatasTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public int SortOrder { get; set; }

        public bool IsSearchableColumn { get; set; }
    }
}
