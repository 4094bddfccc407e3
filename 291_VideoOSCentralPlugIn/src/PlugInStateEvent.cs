using System;

namespace VideoOS.Central.PlugIn
{
	/// <summary>
	/// A plug-in state change indication
	/// </summary>
	public class PlugInStateEvent
	{
		/// <summary>
		/// Server and item identify the source of the change; both stay empty when the
		/// parameterless constructor is used.
		/// </summary>
		private Guid _server;
		private Guid _item;
		private string _newState;
		private string _parm;
		/// <summary>
		/// Taken as supplied by the caller; no time is stamped here, and it stays DateTime.MinValue
		/// if never set.
		/// </summary>
		private DateTime _time;

		/// <summary>
		/// An empty state event.
		/// </summary>
		public PlugInStateEvent()
		{
		}

		/// <summary>
		/// Create a state event for a plug-in.
		/// </summary>
		/// <param name="item">The item </param>
		public PlugInStateEvent(Guid server,Guid item,string state,string parm,DateTime time)
		{
			_server=server;
			_item=item;
			_newState=state;
			_parm=parm;
			_time=time;
		}

		/// <summary>
		/// Get the server of the event
		/// </summary>
		public Guid Server
		{
			get {return _server;}
			set {_server=value;}
		}

		/// <summary>
		/// Get the item of the event
		/// </summary>
		public Guid Item
		{
			get {return _item;}
			set {_item=value;}
		}

		/// <summary>
		/// Get the new state
		/// </summary>
		public string NewState
		{
			get {return _newState;}
			set {_newState=value;}
		}

		/// <summary>
		/// Extra text travelling with the state change, stored as given; it may be null.
		/// </summary>
		public string Parm
		{
			get {return _parm;}
			set {_parm=value;}
		}

		/// <summary>
		/// Moment of the state change as provided by the creator of the event.
		/// </summary>
		public DateTime Time
		{
			get {return _time;}
			set {_time=value;}
		}
	}
}
