using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;

namespace VELSANIA.UI.Permissions.Util
{
	public abstract class PermissionUtil
	{
		#region Public functions

		/// <summary>
		/// Check that all given permissions have been granted by verifying that each entry in the
		/// given array is of the value {@link PackageManager#PERMISSION_GRANTED}.
		/// </summary>
		/// <param name="grantResults">results</param>
		/// <returns>true if all permissions have been granted, otherwise returns false.</returns>
		public static bool VerifyPermissions(Permission[] grantResults)
		{
			// At least one result must be checked.
			if (grantResults.Length < 1)
			{
				return false;
			}

			// Verify that each required permission has been granted,
			// otherwise return False.
			foreach (Permission result in grantResults)
			{
				if (result != Permission.Granted)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// granted[i] matches permissions[i]. An empty array returns true with an empty granted
		/// array, unlike VerifyPermissions, which returns false on empty.
		/// </summary>
		public static bool IsAllPermissionGranted(Context context, string[] permissions, out bool[] granted)
		{
			bool allGranted = true;
			granted = new bool[permissions.Length];

			// Below API 23 (M), permissions are granted at install time, so every entry counts as
			// granted.
			if (Build.VERSION.SdkInt < BuildVersionCodes.M)
			{
				granted = Enumerable.Repeat(true, permissions.Length).ToArray();
				allGranted = true;
			}
			else
			{
				for (int i = 0;i < permissions.Length; i++)
				{
					string permission = permissions[i];
					granted[i] = ContextCompat.CheckSelfPermission(context, permission) == Permission.Granted;

					// Uses &= rather than breaking early so every granted entry is filled in.
					allGranted &= granted[i];
				}
			}
			return allGranted;
		}

		#endregion
	}
}
