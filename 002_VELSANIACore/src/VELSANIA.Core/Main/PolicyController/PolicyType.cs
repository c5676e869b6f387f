/*
 * Selects which policy document applies: terms and conditions or privacy policy.
 */
namespace VELSANIA.Core.Main
{
    public enum PolicyType
    {
        TermsAndConditions,
        PrivacyPolicy
    }
}
