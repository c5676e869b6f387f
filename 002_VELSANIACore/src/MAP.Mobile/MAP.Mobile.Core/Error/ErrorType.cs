namespace VELSANIA.Core.Error
{
    public enum ErrorType
    {
        Error = 0,
        Warning = 1,

        // Setpoint error codes the key-value helpers report through this enum
        InvalidParameters = ClientErrorCode.SETPOINT_INVALID_DATA,
        /// <summary>
        /// Both names share one value and cannot be told apart at run time.
        /// </summary>
        PropertyMissingOrInvalid = ClientErrorCode.SETPOINT_INVALID_DATA
    }
}
