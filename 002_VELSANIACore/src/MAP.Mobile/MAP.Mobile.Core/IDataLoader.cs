/*
 * Initialized with client locale ids; loads data and cancels all pending requests.
 */
namespace VELSANIA.Core
{
    public interface IDataLoader
    {
        string[] ClientSupportedLocaleIds { get; }

        void Initialize(string[] clientSupportedLocaleIds);

        void LoadData();

        void CancelAllRequests();
    }
}
