/*
 * Declares a factory that yields an access control action provider.
 */
namespace VideoOS.EventServer.AccessControl.Plugin
{
	public interface IAccessControlActionProviderFactory
	{
		VideoOS.EventServer.Events.Domain.RuleItems.IActionProvider CreateACActionProvider();
	}
}
