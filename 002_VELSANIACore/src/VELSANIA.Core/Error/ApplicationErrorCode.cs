namespace VELSANIA.Core.Error
{
	public enum ApplicationErrorCode
	{
		NotSupportedVersionError = ClientErrorCode.NOT_SUPPORTED_VERSION,
		ApiCallTimeout = ClientErrorCode.API_CALL_TIMEOUT
	}
}
