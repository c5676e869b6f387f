namespace VELSANIA.Core.Error
{
    public enum ErrorType
    {
        Error = 0,
        Warning = 1
    }
}
