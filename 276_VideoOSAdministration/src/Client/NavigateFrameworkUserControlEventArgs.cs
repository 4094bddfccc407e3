using System;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Class containing information for a navigate event
	/// </summary>
	public class NavigateFrameworkUserControlEventArgs : EventArgs
	{
		NavigationAction _Action;
		string _Data;

		/// <summary>
		/// Get the data involved
		/// </summary>
		public string Data
		{
			get { return _Data; }
		}

		/// <summary>
		/// Get the action associated with the navigation event
		/// </summary>
		public NavigationAction Action
		{
			get { return _Action; }
		}

		/// <summary>
		/// Get the data split by '/' as an array (single char). It does not assume that there is a '/' at the start.
		/// </summary>
		public string[] ActionData
		{
			// Splits on every '/', so "a/b" gives ["a","b"] and "/a" gives ["","a"]. Each read
			// builds a new array. Null Data throws when read.
			get { return _Data.Split('/'); }
		}

		/// <summary>
		/// Constructor for this class , taking
		/// </summary>
		/// <param name="action">The action associated with the navigation event</param>
		/// <param name="data">The associated data</param>
		public NavigateFrameworkUserControlEventArgs(NavigationAction action, string data)
		{
			_Action = action;
			// Neither argument is checked; data may be stored as null.
			_Data = data;
		}

		/// <summary>
		/// Enum specifying when the navigation system is going to do when a change to a new plugin view happens. 
		/// </summary>
		public enum NavigationAction
		{
			/// <summary>
			/// The navigation action is just Goto the item.
			/// </summary>
			Goto,
			/// <summary>
			/// Goto the help topic with the id data.
			/// </summary>
			Help,
			/// <summary>
			/// do the actual action defined by UIElementId in XML file + "_" + the data
			/// </summary>
			Action,
			/// <summary>
			/// Refresh the entire application - this currently results in a new navigation node 
			/// to default node, but mit be handled asynchronously later.
			/// </summary>
			RefreshApplication,
			/// <summary>
			/// Specifies that no action is expected in the navigation system when this action is returned as a data change event.
			/// </summary>
			Unknown,
			// An action that the admin add-in (080) asks for; the navigation of this version does
			// nothing for it.
			NavigateBack
		}
	}
}
