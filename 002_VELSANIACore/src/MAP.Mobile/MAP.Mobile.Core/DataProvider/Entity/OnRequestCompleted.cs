/*
 * Callback signature that takes an AsyncResult. The mock entities pass it on to RequestMock.
 */
namespace VELSANIA.Core.DataProvider.Entity
{
    public delegate void OnRequestCompleted(AsyncResult asyncresult);
}
