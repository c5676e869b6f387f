namespace VELSANIA.Core.Error
{
    public enum ErrorOrigin
    {
        Client = 0,
        Server = 1,
        Command = Client
    }
}
