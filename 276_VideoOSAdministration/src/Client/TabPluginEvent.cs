using System;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Constants for incoming builtin events
	/// </summary>
	public class BuiltInTabPluginEventTypes
	{
		/// <summary>
		/// Holds only static event-type identifiers; the private constructor prevents instances.
		/// </summary>
		private BuiltInTabPluginEventTypes() { }

		/// <summary>
		/// Event type used to set the Name of device to data
		/// </summary>
		public static readonly Guid NameChanged = new Guid("5247D8D4-8E44-4bf8-9D1B-78EBBC528334");

		/// <summary>
		/// Event type used to navigate in the admin tree
		/// </summary>
		public static readonly Guid Navigate = new Guid("40655823-7364-4331-A155-1845279E86AE");

		/// <summary> 
		/// Event type used to switch to another preset if allowed
		/// </summary>
		public static readonly Guid PresetChanged = new Guid("321C8DEC-3B54-447d-803F-03FC18CC01F0");

		/// <summary>
		/// Event type used to request the server messages to refresh the configuration tree.
		/// </summary>
		public static readonly Guid RefreshTree = new Guid("152D3482-DBC2-4DF0-BB0E-5FE4427E6D0E");
	}

	/// <summary>
	/// Class used to deliver incoming event to a TabPlugin
	/// </summary>
	public class TabPluginInEventArgs : EventArgs
	{
		/// <summary>
		/// The type - often a GUID from the source - used to specify the kind og data it contains.
		/// </summary>
		public Guid EventType { get; private set; }

		/// <summary>
		/// The data arriving from the event - should be an XML string.
		/// </summary>
		public object Data { get; private set; }


		/// <summary>
		/// Constructor for the event arguments class.
		/// </summary>
		/// <param name="eventType">The type - often a GUID from the source - used to specify the kind og data it contains.</param>
		/// <param name="data">The data arriving from the event - should be an XML string.</param>
		public TabPluginInEventArgs(Guid eventType, object data)
		{
			// Neither value is checked; Data is stored as given, null included, although it is
			// expected to be an XML string.
			EventType = eventType;
			Data = data;
		}
	}
}
