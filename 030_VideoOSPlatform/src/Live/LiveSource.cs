using System;
using System.Collections.Generic;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Base class for LiveSources
	/// </summary>
	public abstract class LiveSource
	{
		#region Constructor

		/// <summary>
		/// Instantiate LiveSource without special Item
		/// </summary>
		protected LiveSource()
		{}

		/// <summary>
		/// Instantiate LiveSource, which will start all from the Item. This instance will have correct FQID of the provided Item.
		/// </summary>
		/// <param name="item"></param>
		protected LiveSource(Item item)
		{
			_item = item;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Registration to config change message. Do not forget to call Close (if called other init function), to do not cause memory leak
		/// </summary>
		public virtual void Init()
		{
			if (EnvironmentManager.Instance == null)
				throw new DRARIVELException("Environment is not initialized!");
			// The handle is kept so Close can unregister it. Without Close the environment keeps a
			// reference to this source.
			_regObj1 = EnvironmentManager.Instance.RegisterReceiver(SystemConfigChangedEvent, new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));
		}

		/// <summary>
		/// Unregistration of the config change message. Must be called if Init is called (and init is called probably by other init functions). If not called, memory leak can and will occur.
		/// </summary>
		public virtual void Close()
		{
			if(EnvironmentManager.Instance != null)
				EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
			// Close may run without Init; UnRegisterReceiver is then called with null.
			_regObj1 = null;
		}
		#endregion

		#region Public properties
		private Item _item;

		/// <summary>
		/// True between Init and Close.
		/// </summary>
		public bool IsInitialized
		{
			get { return _regObj1 != null; }
		}

		/// <summary>
		/// Item for which the livesource is created. 
		/// </summary>
		public virtual Item Item
		{
			get { return _item; }
			set { _item = value; }
		}
		private bool _liveModeStart;

		/// <summary>
		/// When set to true, the source will attempts to get the feed from server and inform by the content
		/// </summary>
		public virtual bool LiveModeStart
		{
			get { return _liveModeStart; }
			set { _liveModeStart = value; }
		}
		/// <summary>
		/// Specify whether to allow more than one frame to be sent to a single display item at a time.
		/// When set to true, the transmission will pause until the display control sets the FramesInProgress value to zero.
		/// Default is false.
		/// </summary>
		public bool SingleFrameQueue
		{
			get { return _singleFrameQueue; }
			set { _singleFrameQueue = value; }
		}

		private bool _singleFrameQueue;
		#endregion

		#region Public events

		/// <summary>
		/// Callback function for returning the received raw camera or audio settings and/or livedata to the client.
		/// </summary>
		/// <returns>handled message</returns>
		public abstract event EventHandler LiveContentEvent;

		/// <summary>
		/// Callback function for returning the status for the live video and audio stream.
		/// </summary>
		public abstract event EventHandler LiveStatusEvent;
		#endregion

		#region Protected methods
		/// <summary>
		/// Release livecontent processed object
		/// </summary>
		internal void FinishedProcessingFrame()
		{
			// Called from content Dispose, possibly from a finalizer thread. A second decrement
			// per frame is prevented because the content clears its Source reference after the
			// call.
			lock (_singleFrameLock)
			{
				_framesInProgress--;
			}
		}
		/// <summary>
		/// Set new frame for processing.
		/// </summary>
		protected void ProcessingNewFrame()
		{
			lock(_singleFrameLock)
			{
				_framesInProgress++;
			}
		}

		/// <summary>
		/// Indicates, whether new frame can be processed or whether it should be skipped (because of some other in progress).
		/// </summary>
		/// <returns></returns>
		protected bool ProcessNextFrame()
		{
			if (SingleFrameQueue)
			{
				lock (_singleFrameLock)
				{
					// Exactly zero frames in progress lets the next frame through. An undisposed
					// frame stalls the stream while SingleFrameQueue is set.
					return _framesInProgress == 0;
				}
			}
			return true;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Device changed - update fqid (just in case -> no need to do it when necessary)
		/// </summary>
		/// <param name="message"></param>
		/// <param name="dest"></param>
		/// <param name="sender"></param>
		/// <returns></returns>
		private object SystemConfigChangedEvent(Message message, FQID dest, FQID sender)
		{
			List<FQID> fqids = message.Data as List<FQID>;
			if (fqids != null)
			{
				foreach (var fqid in fqids)
				{
					// Matches the same camera in the same user context by reference, so an
					// identical id under another login is ignored.
					if (fqid.Kind == Kind.Camera && fqid.ObjectId == Item.FQID.ObjectId &&
					    ReferenceEquals(fqid.ServerId.UserContext, Item.FQID.ServerId.UserContext))
					{
						Item item;
						if (fqid.ServerId.UserContext != null)
							item = fqid.ServerId.UserContext.Configuration.GetItem(fqid);
						else
							item = Configuration.Instance.GetItem(fqid);
						if (item == null)
							break;
						// Only the FQID is taken from the new configuration item; the Item object
						// itself stays the same.
						Item.FQID = item.FQID;
						break;
					}
				}
			}
			return null;
		}
		#endregion

		#region Private fields
		//object to lock in accessing framesInProgress
		private readonly object _singleFrameLock = new object();
		private int _framesInProgress;
		private object _regObj1;
		#endregion
	}
}
