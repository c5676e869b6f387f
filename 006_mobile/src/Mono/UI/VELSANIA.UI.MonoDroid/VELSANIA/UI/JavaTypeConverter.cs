namespace VELSANIA
{
	/// <summary>
	/// Puts .NET objects where Android takes Java objects, and gets them back.
	/// </summary>
	public static class JavaTypeConverter
	{
		public static Java.Lang.Object ToJavaObject<T>(this T value)
		{
			if (value == null)
			{
				return null;
			}
			return value as Java.Lang.Object ?? new JavaHolder(value);
		}

		public static T ToNetObject<T>(this Java.Lang.Object value)
		{
			var holder = value as JavaHolder;
			return holder != null ? (T)holder.Instance : (T)(object)value;
		}
	}
}
