namespace VELSANIA
{
	/// <summary>
	/// A .NET object held in a Java object (a view's Tag, an adapter's item).
	/// </summary>
	public class JavaHolder : Java.Lang.Object
	{
		public JavaHolder(object instance)
		{
			Instance = instance;
		}

		public object Instance { get; private set; }
	}
}
