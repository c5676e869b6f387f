namespace VELSANIA.Core.DataProvider.Entity
{
    /// <summary>
    /// A data provider of the server's API.
    /// </summary>
    public interface IEntity
    {
    }
}
