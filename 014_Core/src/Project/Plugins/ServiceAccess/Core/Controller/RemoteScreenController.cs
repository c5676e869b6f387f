/*
 * Commands for the remote screen: one switches service access on or off for a controller, and one
 * fetches the controller's screen image as bytes. Both inherit the controller id from
 * BaseServiceAccessCommand and call the shared ServiceAccessEntity instance, passing themselves as
 * userState. RemoteScreenEventArgs carries a screenshot and a write-access flag for listeners.
 */
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    public class ActivateAccessCommand : BaseServiceAccessCommand
    {
        private bool isActivateCommand;
        public ActivateAccessCommand(string controllerId, bool isActivate) : base(controllerId)
        {
            APIName = "ActivateAccess";
            isActivateCommand = isActivate;
        }

        /// <summary>
        /// The activate flag goes through unchanged. No ParseResult override exists, so nothing is
        /// read from the response.
        /// </summary>
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.ActivateServiceAccess(mControllerId, isActivateCommand, this, HandleOnCompleted);
        }
    }

    public abstract class BaseServiceAccessCommand : APICommand
    {
        protected string mControllerId;

        public BaseServiceAccessCommand(string controllerId)
        {
            mControllerId = controllerId;
        }
    }

    public class GetRemoteScreenCommand : BaseServiceAccessCommand
    {
        private int mWidth;
        private int mHeight;

        /// <summary>
        /// Stays null until ParseResult runs.
        /// </summary>
        private byte[] image;
        public byte[] Image
        {
            get { return image; }
        }

        public GetRemoteScreenCommand(string controllerId, int width, int height)
            : base(controllerId)
        {
            APIName = "GetRemoteScreen";
            mControllerId = controllerId;
            mWidth = width;
            mHeight = height;
        }

        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.GetRemoteScren(mControllerId, mWidth, mHeight, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // Keeps the raw response bytes as the image, with no decoding.
            image = Result.Value.Data;
        }

    }

    public class RemoteScreenEventArgs : BaseEventArgs
    {
        public RemoteScreenEventArgs(object userState)
            : base(userState)
        {
        }

        /// <summary>
        /// Image bytes for listeners, in the same form as GetRemoteScreenCommand.Image.
        /// </summary>
        public byte[] ScreenShot { get; set; }
        public bool HasWriteAccess { get; set; }
    }
}
