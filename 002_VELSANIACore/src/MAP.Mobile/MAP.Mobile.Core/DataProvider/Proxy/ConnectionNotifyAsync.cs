/*
 * Callback signature that is handed a ProxyConnectionAsync connection.
 */
namespace VELSANIA.Core.DataProvider.Proxy
{
    public delegate void ConnectionNotifyAsync(ProxyConnectionAsync connection);
}
