namespace VELSANIA.Core.Error
{
    /// <summary>
    /// Several names share value 0, so ToString may return any of them.
    /// </summary>
    public enum ErrorOrigin
    {
        Client = 0,
        Server = 1,
        Command = Client,

        // Other names: an error of unknown origin is a client one
        None = Client,
        UNKNOWN = Client
    }
}
