/*
 * Numbers the connection and data-loading commands, from Connect at 0 to ConnectionError at 7.
 */
namespace VELSANIA.Core
{
    public enum CommandType
    {
        Connect = 0,
        Disconnect = 1,
        DisconnectComplete = 2,
        CancelConnect = 3,
        DataLoadingSuccess = 4,
        DataLoadingFail = 5,
        ConnectionSuccess = 6,
        ConnectionError = 7
    }
}
