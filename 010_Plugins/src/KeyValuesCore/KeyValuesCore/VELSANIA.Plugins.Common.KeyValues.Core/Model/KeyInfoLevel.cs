namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
	/// <summary>
	/// KeyInfo Level
	/// </summary>
	public enum KeyInfoLevel
	{
		/// <summary>
		/// Automatate
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Basic
		/// </summary>
		Basic = 1,

		/// <summary>
		/// Advanced
		/// </summary>
		Advanced = 2
	}
}
