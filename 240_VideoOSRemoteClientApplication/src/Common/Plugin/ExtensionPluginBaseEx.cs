using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
	/// <summary>
	/// Extension plugins that allows passing ControllerManager down in Init for DRARIVEL access
	/// </summary>
	public abstract class ExtensionPluginBaseEx : ExtensionPluginBase
	{
		/// <summary>
		/// Called when plugin is initialized. Check the type of manager to see if it is of interest to you.
		/// </summary>
		/// <param name="controllerManager">Manager of major controls that this plugin can interact with.</param>
		public virtual void InitEx(IControllerManager controllerManager)
		{
			// `as` yields null when the manager is not a ControllerManager, so Init receives null
			// instead of a cast exception being thrown.
			Init(controllerManager as ControllerManager);
		}
		/// <summary>
		/// Not used in RC Client
		/// </summary>
		/// <param name="controllerManager"></param>
		public override void Init(ControllerManager controllerManager)
		{
		}
	}
}
