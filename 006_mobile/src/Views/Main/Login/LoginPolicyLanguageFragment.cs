/*
 * Policy language picker for the login flow that opens its pages in LoginPolicyWebViewFragment.
 */
using VELSANIA.UI.Main.Policy;

namespace VELSANIA.UI.Main.Login
{
	public class LoginPolicyLanguageFragment : PolicyLanguageFragment
	{
		public LoginPolicyLanguageFragment(): base()
		{
			
		}

		protected override PolicyWebViewFragment GetWebViewFragment(PolicyType type, PolicyLanguage language)
		{	
			return PolicyWebViewFragment.NewInstance<LoginPolicyWebViewFragment>(type, language);
		}
	}
}
