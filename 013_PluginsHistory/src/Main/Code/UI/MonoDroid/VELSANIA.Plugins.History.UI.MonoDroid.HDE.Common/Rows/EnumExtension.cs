using System;

namespace VELSANIA.Plugins.History.UI
{
	public static class EnumExtension
	{
		public static int ToInteger(this Enum value)
		{
			return Convert.ToInt32(value);
		}
	}
}
