/*
 * Declares a contract exposing one readable and writable boolean, HasRegistrations.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
	public interface IRegistrationKv
	{
		bool HasRegistrations { get; set; }
	}
}
