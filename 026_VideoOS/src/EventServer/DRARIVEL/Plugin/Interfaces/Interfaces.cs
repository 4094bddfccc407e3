using System;
using System.ServiceModel;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;

namespace VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces
{
	#region MapPlugIn interfaces

	/// <summary>
	/// The interface to supply by MapPlugIn in order to send events on both client and server side, when map or policy changed.
	/// The MapPlugIn uses this interface to send messages
	/// that will be received by MapPlugInClient from VideoOS.DRARIVEL.PlugIn.Interfaces library.
	/// </summary>
	public delegate void MapPlugInEventItemAddedHandler(object sender, IMapPlugInTypeEventHandler typeEventHandler,
				IMapPlugInInternalItem item);

	/// <summary>
	/// The interface to supply by MapPlugIn in order to send events on both client and server side, when map or policy changed
	/// The MapPlugIn uses this interface to send messages
	/// that will be received by MapPlugInClient from VideoOS.DRARIVEL.PlugIn.Interfaces library.
	/// </summary>
	public delegate void MapPlugInEventItemDeletedHandler(object sender, IMapPlugInTypeEventHandler typeEventHandler,
				string itemID);

	/// <summary>
	/// Server-side event handler for one MapPlugIn on one map. It joins the public
	/// IMapPlugInEventHandler with IMapPluginEvents, so the same object both receives plug-in calls
	/// and raises item events. Initialize comes before any type event handler is added, and
	/// Shutdown ends its use.
	/// </summary>
	public interface IMapPlugInEventHandlerInternal : IMapPlugInEventHandler, IMapPluginEvents
	{
		/// <summary>
		/// The MapPlugIn has been added to the specific map's plug-in-list.
		/// The MapPlugIn will not be told about individual items until one or more MapPlugInTypeEventHandlers are added to EventHandler.
		/// </summary>
		/// <param name="mapPlugin">The instance of the server-side MapPlugIn itself (A.K.A. the server-side IMapPluginInternal instance).</param>
		void Initialize(IMapPluginInternal mapPlugin);

		/// <summary>
		/// The MapPlugIn have been removed from the specific map's plug-in-list
		/// </summary>
		void Shutdown();

		/// <summary>
		/// The eventhandler that serverside MapPlugIns use to notify ItemAddedEvent.
		/// </summary>
		event MapPlugInEventItemAddedHandler ItemAddedEvent;

		/// <summary>
		/// The eventhandler that serverside MapPlugIns use to notify ItemDeletedEvent.
		/// </summary>
		event MapPlugInEventItemDeletedHandler ItemDeletedEvent;

		/// <summary>
		/// Looks up the type event handler registered for the given map plug-in type id.
		/// </summary>
		IMapPlugInTypeEventHandler GetTypeEventHandler(Guid typeId);
	}

	/// <summary>
	/// Internal provider view that can resolve the installed type event handler for a map plug-in
	/// type.
	/// </summary>
	public interface IMapPlugInProviderInternal : IMapPlugInProvider
	{
		/// <summary>
		/// Finds correct IMapPlugInTypeEventHandler of the one installed in DRARIVEL Plugin Server
		///  - named mapPluginType typeeventhandler-type.
		/// </summary>
		/// <param name="mapPluginType">The identifier of the map plugin type that item eventhandler (only).</param>
		/// <returns></returns>
		IMapPlugInTypeEventHandler FindCorrectTypeEventHandler(Guid mapPluginType);
	}

	#endregion
}
