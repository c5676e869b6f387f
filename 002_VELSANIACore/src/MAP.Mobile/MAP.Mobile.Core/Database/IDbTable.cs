/*
 * Gives each table row a nullable integer primary key marked auto-increment.
 */
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Database
{
    public interface IDbTable
    {
        [PrimaryKey]
        [AutoIncrement]
        int? Id { get; set; }
    }
}
