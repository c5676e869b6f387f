/*
 * Declares a contract exposing a single readable and writable string, Key.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
	public interface ILocalKeyInfos
	{
		string Key { get; set; }
	}
}
