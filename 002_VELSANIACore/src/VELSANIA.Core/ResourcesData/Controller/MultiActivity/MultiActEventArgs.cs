/*
 * Event argument that carries one multi-activity data value of any type along with the user state.
 */
namespace VELSANIA.Core.ResourcesData.Controller.MultiActivity
{
    public class MultiActEventArgs<TMultiData> : BaseEventArgs
    {
        public TMultiData MultiData { get; set; }

        public MultiActEventArgs(object userState) : base(userState)
        {
        }
    }
}
