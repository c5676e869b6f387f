/*
 * Login-flow subclass of PolicyWebViewFragment with no behaviour of its own.
 */
using VELSANIA.UI.Main.Policy;

namespace VELSANIA.UI.Main.Login
{
	public class LoginPolicyWebViewFragment : PolicyWebViewFragment
	{
		public LoginPolicyWebViewFragment():base()
		{
			
		}
	}
}
