using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Abstract base class for the primary interface to the external access control system. This class will also be responsible
    /// for instansiation of the classes responsible for managing connection, configuration, people, commands, launching events and ensuring states
    /// </summary>
    public abstract class ACSystem
    {
        /// <summary>
        /// A value specifying if the external access control system supports "personalized login" or not. 
        /// This is only interesting if the integration uses event based log-in towards the external system.
        /// </summary>
        public virtual bool PersonalizedLoginSupported
        {
            get
            {
                // The default is false; override this only when the integration supports
                // personalized login.
                return false;
            }
        }

        /// <summary>
        /// Will be called when properties has been set by the user.
        /// </summary>
        public abstract void SetProperties(IEnumerable<ACProperty> properties);

        /// <summary>
        /// Will be called during the initialization of the plugin.
        /// </summary>
        public abstract void Init(ACConfiguration acConfiguration);

        /// <summary>
        /// Will be called during the termination of the plugin
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Manager controlling connections towards the access control system.
        /// </summary>
        public abstract ACConnectionManager ConnectionManager { get; }

        /// <summary>
        /// Manager controlling for instance big chunks of configuration data
        /// One time set for each system.
        /// </summary>
        public abstract ACConfigurationManager ConfigurationManager { get; }

        /// <summary>
        /// Manager controlling for instance one/single peoples.
        /// One instance of this class can exist for each access control system
        /// </summary>
        public abstract ACCredentialHolderManager CredentialHolderManager { get; }

        /// <summary>
        /// Manager controlling for instance execution of commands on devices.
        /// One instance of this class can exist for each access control system
        /// </summary>
        public abstract ACCommandManager CommandManager { get; }

        /// <summary>
        /// Manager controlling for instance states of elements.
        /// One instance of this class can exist for each access control system
        /// </summary>
        public abstract ACStateManager StateManager { get; }

        /// <summary>
        /// Manager controlling for instance events propagated from the external system into the surveillance systems event time line
        /// One instance of this class can exist for each access control system
        /// </summary>
        public abstract ACEventManager EventManager { get; }

        /// <summary>
        /// Collection of commands that may be executed from within the Management client
        /// </summary>
        public abstract IEnumerable<ACExternalCommand> ExternalCommands { get; }

        private IACAlarmRepository _acAlarmRepository;

        /// <summary>
        /// The surveillance system's alarms, through which the plugin fetches and updates the alarms of this system.
        /// Created by the platform on first use.
        /// </summary>
        public IACAlarmRepository ACAlarmRepository
        {
            get { return _acAlarmRepository ?? (_acAlarmRepository = InternalAccessControlUtil.Instance.CreateACAlarmRepository()); }
        }
    }
}
