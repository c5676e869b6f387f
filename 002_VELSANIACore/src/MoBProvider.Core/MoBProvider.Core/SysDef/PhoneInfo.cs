/*
 * Holds the key names under which device details such as OS, model and device id are stored.
 */
namespace VELSANIA.Core
{
	public class PhoneInfo
	{
		public static readonly string APPVERSION = "AppVersion";
		public static readonly string OS = "OS";
		public static readonly string OSVERSION = "OSVersion";
		public static readonly string MANUFACTURER = "Manufacturer";
		public static readonly string MODEL = "Model";
		public static readonly string DEVICEID = "DeviceID";

		public PhoneInfo ()
		{
		}
	}
}
