/*
 * Event handler signature that takes the sender and the completed HTTP request's arguments.
 */
namespace VELSANIA.Core.DataProvider.Net
{
    public delegate void OnHttpRequestCompletedEventHandler(object sender, HttpRequestCompleteEventArgs e);
}
