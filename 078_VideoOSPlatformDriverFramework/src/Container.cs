using VideoOS.Platform.DriverFramework.Managers;

namespace VideoOS.Platform.DriverFramework
{
    /// <summary>
    /// Container is created by a <see cref="DriverDefinition"/> descendant
    /// </summary>
    public abstract class Container
    {
		/// <summary/>
        protected Container(DriverDefinition definition)
        {
            // Definition is assigned first so the managers created below can already reach it
            // through the container they are handed.
            Definition = definition;
            SettingsManager = new SettingsManager(this);
            EventManager = new EventManager(this);
            // The subscriber view is the same object as EventManager, cast rather than newly
            // created, so both see one set of events; the cast yields null if the manager does not
            // implement IEventSubscriber.
            EventSubscriber = EventManager as IEventSubscriber;

            CommandManager = new CommandManager(this);
            // Same pattern as the event manager: CommandExecutor is the CommandManager instance
            // seen through a second interface, not a separate object.
            CommandExecutor = CommandManager as ICommandExecutor;

            OutputManager = new OutputManager(this);
            PlaybackManager = new PlaybackManager(this);
            PtzManager = new PtzManager(this);
            SpeakerManager = new SpeakerManager(this);
            // Managers with setters may be replaced by a derived container after this constructor
            // runs; the ones without setters stay fixed for the container's lifetime.
            StreamManager = new SessionEnabledStreamManager(this);
            ConnectionManager = new ConnectionManager(this);
            ConfigurationManager = new ConfigurationManager(this);
        }

		/// <summary/>
		public ConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Provides support for media stream data
        /// </summary>
        public SessionEnabledStreamManager StreamManager { get; set; }

        /// <summary>
        /// Provides support for Ptz
        /// </summary>
        public PtzManager PtzManager { get; set; }
        
        /// <summary>
        /// Provides support for Connection
        /// </summary>
        public ConnectionManager ConnectionManager { get; set; }

        /// <summary>
        /// Provides access to the <see cref="ISettingsManager"/>
        /// </summary>
        public ISettingsManager SettingsManager { get; }

        /// <summary>
        /// Provides access to the <see cref="OutputManager"/>
        /// </summary>
        public OutputManager OutputManager { get; set; }

        /// <summary>
        /// Provides access to the <see cref="IEventManager"/>
        /// </summary>
        public IEventManager EventManager { get; }

		/// <summary/>
		internal IEventSubscriber EventSubscriber { get; }

        /// <summary>
        /// Provides support for speakers
        /// </summary>
        public SpeakerManager SpeakerManager { get; set; }

        /// <summary>
        /// Gets the playback connection manager.
        /// </summary>
        /// <value>The playback manager.</value>
        public PlaybackManager PlaybackManager { get; set; }


        /// <summary>
        /// Provides access to the <see cref="ICommandManager"/> 
        /// </summary>
        public ICommandManager CommandManager { get; }

		/// <summary/>
		internal ICommandExecutor CommandExecutor { get; }

        /// <summary>
        /// Provides access to the <see cref="DriverDefinition"/> for the container
        /// </summary>
        public DriverDefinition Definition { get; private set; }
    }
}
