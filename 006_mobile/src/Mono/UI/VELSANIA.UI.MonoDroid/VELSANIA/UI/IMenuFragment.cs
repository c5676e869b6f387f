namespace VELSANIA.UI
{
	/// <summary>
	/// A fragment shown in a sliding menu.
	/// </summary>
	public interface IMenuFragment
	{
		int TouchMode { get; }
	}
}
