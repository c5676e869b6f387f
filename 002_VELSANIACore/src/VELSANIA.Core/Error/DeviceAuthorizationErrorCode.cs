namespace VELSANIA.Core.Error
{
	public enum DeviceAuthorizationErrorCode
	{
		DeviceAlreadyBlackListReceived = ClientErrorCode.DEVICE_PENDING_AUTHORIZATION,
		DeviceAlreadyRequestReceived = ClientErrorCode.DEVICE_NOT_AUTHORIZED
	}
}
