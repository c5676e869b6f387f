/*
 * A view supplies its query text, built from any arguments passed.
 */
namespace VELSANIA.Core.Database
{
    public interface IDbView
    {
        string GetQuery(params object[] args);
    }
}
