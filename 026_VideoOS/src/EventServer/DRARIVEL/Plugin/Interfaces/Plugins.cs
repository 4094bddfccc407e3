using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;

namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces
{
	/// <summary>
	/// Contains reference to all MapPlugins and array of MapPlugin types
	/// it supports
	/// </summary>
	public interface IMapPluginInternal : IMapPlugin
	{
		/// <summary>
		/// The MapPlugIn shall be initialized with this method, when the MapPluginEvents object is ready.
		/// <param name="pluginEvents">Allows notification events to be sent from the MapPlugin to Server level http://request/controller/model paradigm.</param>
		/// </summary>
		void Initialize(IMapPluginEvents pluginEvents);

		/// <summary>
		/// The MapPlugIn shall be closed/shutdown with this method.
		/// </summary>
		void Shutdown();
	}

	/// <summary>
	/// Contains definition/information to work with one kind of MapPluginItem
	/// </summary>
	public interface IMapPluginTypeInternal : IMapPluginType
	{
		/// <summary>
		/// The MapPluginType shall be initialized with this method.
		/// <param name="pluginTypeEvents">Allows notification events to be sent from the MapPluginType to Server level http://request/controller/model paradigm.</param>
		/// </summary>
		void Initialize(IMapPluginTypeEvents pluginTypeEvents);

		/// <summary>
		/// The MapPluginType shall be closed/shutdown with this method.
		/// </summary>
		void Shutdown();
	}
}
