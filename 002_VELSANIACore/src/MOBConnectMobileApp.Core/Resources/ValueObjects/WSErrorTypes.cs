namespace VELSANIA.Core.Resources.ValueObjects
{
    /// <summary>
    /// Error codes of the server's web services.
    /// </summary>
    public enum WSErrorTypes
    {
        NoWriteAccess = 9
    }
}
