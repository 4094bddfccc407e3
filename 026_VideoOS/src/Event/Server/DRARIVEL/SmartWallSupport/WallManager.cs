/*
 * Creates four managers up front and hands itself to three of them, but starts none until an
 * "Internal.SmartWallStart" message reaches the handler that Init registers. The _initialized flag
 * makes that start run once and lets Close shut the managers down once. After Close, a later start
 * message brings them up again.
 */
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport
{
	public class WallManager
	{
		public WallManager()
		{
			ServiceChannelManager = new ServiceChannelManager(this);
			ViewerClientManager = new ViewerClientManager(this);
			ConfigurationManager = new ConfigurationManager();
			WallChangeManager = new WallChangeManager(this);
		}

		public ServiceChannelManager ServiceChannelManager { get; set; }
		public ViewerClientManager ViewerClientManager { get; set; }
		public ConfigurationManager ConfigurationManager { get; set; }
		public WallChangeManager WallChangeManager { get; set; }

		public void Init()
		{
			EnvironmentManager.Instance.RegisterReceiver(this.SmartWallStartHandler, new MessageIdFilter("Internal.SmartWallStart"));
		}

		private bool _initialized;

		public void Close()
		{
			if (_initialized)
			{
				_initialized = false;

				ServiceChannelManager.Close();
				ConfigurationManager.Close();
				ViewerClientManager.Close();
				WallChangeManager.Close();
			}
		}
		/// <summary>
		/// Starts ConfigurationManager first, then the service channel, viewer client and wall
		/// change managers, and returns null as its reply.
		/// </summary>
		private object SmartWallStartHandler(Message message, FQID f1, FQID f2)
		{
			if (!_initialized)
			{
				_initialized = true;

				ConfigurationManager.Init();
				ServiceChannelManager.Init();
				ViewerClientManager.Init();
				WallChangeManager.Init();
			}
			return null;
		}
	}
}
