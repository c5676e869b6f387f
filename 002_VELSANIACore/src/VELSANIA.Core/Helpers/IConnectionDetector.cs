namespace VELSANIA.Core.Helpers
{
    /// <summary>
    /// Detector Interface for Checking Connectivity Status
    /// </summary>
    public interface IConnectionDetector
    {
        /// <summary>
        /// Checking connection has or not
        /// </summary>
        bool HasConnection { get; }

        /// <summary>
        /// Checking wifi connection has or not
        /// </summary>
        bool HasWifi { get; }

        /// <summary>
        /// Checking data network connection has or not
        /// </summary>
        bool HasDataNetwork { get; }
    }
}
