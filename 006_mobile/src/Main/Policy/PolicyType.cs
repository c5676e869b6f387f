/*
 * Kinds of policy page, with Unknown as the zero default.
 */
namespace VELSANIA.UI.Main.Policy
{
    public enum PolicyType
    {
        Unknown,
        Terms,
        Privacy
    }
}
