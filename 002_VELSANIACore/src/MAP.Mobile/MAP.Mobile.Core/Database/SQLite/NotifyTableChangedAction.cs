/*
 * The kind of change made to a table: insert, update or delete.
 */
namespace VELSANIA.Core.Database.SQLite
{
    public enum NotifyTableChangedAction
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }
}
