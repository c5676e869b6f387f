/*
 * Base row with an auto-increment key that stores a last-updated value tagged with an integer
 * type.
 */
using System;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.ResourcesData.Model
{
    public abstract class BaseLastUpdatedTable
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        public string LastUpdated { get; set; }

        public int Type { get; set; }
    }
}
