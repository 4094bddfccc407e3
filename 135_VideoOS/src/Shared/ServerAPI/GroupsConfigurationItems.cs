namespace VideoOS.Shared.ServerAPI
{
    using System;
	using VideoOS.Platform.ConfigurationItems;
    using VideoOS.Shared.ServerAPI.Interface;
    using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

    /// <summary>
    /// A group object. Only the sub-classes CameraGroup, InputGroup, MicrophoneGroup, SpeakerGroup and
    /// OutputGroup are used, the group object itself is never created (it is abstract, so can not do anything itself)
    /// The group object only has a Name and Description and can later be extended with information common to all Group objects.    
    /// </summary>
    public abstract class Group : ConfigurationItem
    {
        /// <summary>
        /// Field contains instance of group specific properties.
        /// </summary>
		private IGroupInfo _groupInfo;
        
		/// <summary>
		/// Field - is used if we related to Management Server. 
		/// </summary>
        protected bool _isManagementServer;

		/// <summary>
        /// Information about the server the group has been created on.
        /// </summary>
        protected IServerInfo _serverInfo;
        
		/// <summary>
        /// Gets the raw group arguments. This is used internally and should not be touched by developer..
        /// </summary>
        /// <remarks>Developer should never use this.</remarks>
        internal IGroupInfo GroupInfo
        {
            // This returns the same instance the group reads from, including any ids that
            // EventTypeGroups writes into child infos.
            get { return _groupInfo; }
        }

        /// <summary>
        /// Gets the group id.
        /// </summary>
        /// <value>Group ID.</value>
        public Guid GroupId
        {
            // GroupId is the sole basis for equality and hashing. For server groups it is set to
            // the server's Id, so a server group and a normal group with that same id compare
            // equal when their types match.
            get { return _groupInfo.GroupId; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>Name.</value>
        public string Name
        {
            get { return _groupInfo.Name; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>Description.</value>
        public string Description
        {
            get { return _groupInfo.Description; }
        }

		/// <summary>
		/// Returns true if the device represents a managementserver
		/// </summary>
		public bool IsManagementServer
		{
			// This is false for groups made with the two-argument constructor. Only the server
			// factory methods below pass true.
			get { return _isManagementServer; }
		}

		/// <summary>
		/// For Matrix support - Provides information about the site (server) the hardware has been related to
		/// </summary>
		public IServerInfo ServerInfo
		{
			// This is null unless the four-argument constructor supplied it. The sub-group getters
			// use null here to decide whether to add server groups.
			get { return _serverInfo; }
		}

        #region "= == != EqualsOverrides"
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param><filterpriority>2</filterpriority>
        public override bool Equals (object obj)
        {
            // If parameter is null return false. If the types don't match, they're not equal either.
            if (obj == null || GetType() != obj.GetType())
                return false;

			// The cast is safe after the exact-type check. A CameraGroup never equals an
			// InputGroup, even with the same GroupId.
			Group group = (Group)obj;

            // Only the id is compared. Name, description, server flags and members are ignored.
            return (GroupId == group.GroupId);
        }

        /// <summary>
        /// Determines whether the specified group is equal to the current group.
        /// </summary>
        /// <param name="group">The group to compare with the current object.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns><filterpriority>2</filterpriority>
        public bool Equals(Group group)
        {
            // The object cast forces a reference null check, so the overloaded == is not invoked.
            if ((object)group == null)
                return false;

            // This overload skips the type check, so groups of different subclasses that share a
            // GroupId are equal through it.
            return (GroupId == group.GroupId);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same id as equality. If a GroupId is replaced after the group is
            // placed in a hash set, that entry becomes unreachable.
            return GroupId.GetHashCode();
        }

        /// <summary>
        /// Determine whether two Group references are equal.
        /// </summary>
        /// <param name="objA">First object to compare.</param>
        /// <param name="objB">Second object to compare.</param>
        /// <returns>True if they are equal.</returns>
        public static bool operator ==(Group objA, Group objB)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(objA, objB))
            {
                // This returns true when both sides are null or both are the same instance.
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)objA == null) || ((object)objB == null))
            {
                // The casts to object keep this check from calling the operator again.
                return false;
            }

            // This compares ids with no type check, so it agrees with Equals(Group), not with
            // Equals(object).
            return objA.GroupId == objB.GroupId;
        }

        /// <summary>
        /// Determine whether two Group references are unequal.
        /// </summary>
        /// <param name="objA">First object to compare.</param>
        /// <param name="objB">Second object to compare.</param>
        /// <returns>True if they are not equal.</returns>
        public static bool operator !=(Group objA, Group objB)
        {
            // Defined as the negation of == so the two operators always agree.
            return !(objA == objB);
        }
        #endregion "= == != EqualsOverrides"

        /// <summary>
        /// Create an actual instance to use in DRARIVEL.
        /// </summary>
        /// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
        /// </param><param name="groupInfo">Group information object received from the configuration server
        /// </param>
        /// <remarks>Developer should never call this.</remarks>
		internal Group(IServerConfiguration serverConfiguration, IGroupInfo groupInfo)
            : base(serverConfiguration)
        {
            // Groups made here have no server info and IsManagementServer false, so their
            // sub-group getters never add server groups.
            _groupInfo = groupInfo;
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.</param>
		/// <param name="groupInfo">Device information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal Group(IServerConfiguration serverConfiguration, IGroupInfo groupInfo, bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration)
		{
			// This constructor is used for groups that stand for a server. The serverInfo it
			// receives controls whether server groups are added in the sub-group getters.
			_groupInfo = groupInfo;
			_isManagementServer = isManagementServer;
			_serverInfo = serverInfo;
		}
	}

    /// <summary>
    /// A group containing other groups and none, one or more VideoOS.Platform.ConfigurationItems.EventType. Read only.
    /// </summary>
	public sealed class EventTypeGroup : Group
	{
		/// <summary>
		/// Field contains instance of event type group the specific properties.
		/// </summary>
		private IEventTypeGroupInfo _eventTypeGroupInfo;

		/// <summary>
		/// Gets all sub event type groups.
		/// </summary>
		/// <value>Event type group.</value>
		public ReadOnlyCollection<EventTypeGroup> EventTypeGroups
		{
			get
			{
				// Every read builds new wrapper objects, so identity is not stable between reads,
				// though equality by GroupId is.
				List<EventTypeGroup> newEventTypeGroups = new List<EventTypeGroup>();

				// First emulate a root - containing the slaves
				if (_serverInfo != null)
				{
					// Server groups for the child servers come first, ahead of the configured
					// sub-groups. If Slaves is null, the foreach throws.
					foreach (IServerInfo server in _serverInfo.Slaves)
						newEventTypeGroups.Add(CreateServerEventTypeGroup(server, ServerConfig));
				}

				// A null sub-group array is treated as none, so a group with only server children
				// still works.
				if (_eventTypeGroupInfo.EventTypeGroups != null)
				{
					foreach (IEventTypeGroupInfo eventTypeGroupInfo in _eventTypeGroupInfo.EventTypeGroups)
					{
						// Any child with an empty id is given a new random id, and it is written
						// into the shared info object. Later reads then return the same id, but
						// the id differs between processes.
						if (eventTypeGroupInfo.GroupId.Equals(Guid.Empty)) eventTypeGroupInfo.GroupId = Guid.NewGuid();

						// The children are built without server info, so server groups appear only
						// at the level where _serverInfo is set.
						newEventTypeGroups.Add(new EventTypeGroup(ServerConfig, eventTypeGroupInfo));
					}
				}

				return new ReadOnlyCollection<EventTypeGroup>(newEventTypeGroups);
			}
		}

        /// <summary>
        /// Gets the event types.
        /// </summary>
        /// <value>Event types.</value>
        public ReadOnlyCollection<EventType> EventTypes
        {
            get
            {
                List<EventType> newEventTypes = new List<EventType>();

                // Despite the loop variable name, each Guid is an event type id. A null EventTypes
                // array throws here.
                foreach (Guid groupId in _eventTypeGroupInfo.EventTypes)
                {
			        // Unlike the other group types, a failed lookup is not filtered out. Whatever
			        // GetEventType returns, including null, is added to the list.
			        EventType eventType = ServerConfig.GetEventType(groupId);
                    newEventTypes.Add(eventType);
                }

				return new ReadOnlyCollection<EventType>(newEventTypes);
            }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.</param>
		/// <param name="eventTypeGroupInfo">Event type group information object received from the configuration server.</param>
		/// <remarks>Developer should never call this.</remarks>
		internal EventTypeGroup(IServerConfiguration serverConfiguration, IEventTypeGroupInfo eventTypeGroupInfo)
			: base(serverConfiguration, eventTypeGroupInfo)
		{
			// The typed info is held alongside the base copy, and both refer to the same object.
			this._eventTypeGroupInfo = eventTypeGroupInfo;
		}

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="eventTypeGroupInfo">Event type group information object received from the configuration server.</param>
		/// <param name="isManagementServer">Is this group representing a management server.</param>
		/// <param name="serverInfo">The information about the server the hardware is related to.</param>
		/// <remarks>Developer should never call this.</remarks>
		internal EventTypeGroup(IServerConfiguration serverConfiguration, IEventTypeGroupInfo eventTypeGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, eventTypeGroupInfo, isManagementServer, serverInfo)
		{
			// The same object is passed to the base constructor and stored here typed, for the
			// event-type-specific getters.
			this._eventTypeGroupInfo = eventTypeGroupInfo;
		}

		/// <summary>
		/// Create a EventTypeGroup object representing the structure of a Server.
		/// </summary>
		/// <param name="serverInfo">Information about the specific server.</param>
		/// <param name="serverConfiguration">Configured server.</param>
		/// <returns>A fake EventTypeGroup representing a server.</returns>
		internal static EventTypeGroup CreateServerEventTypeGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			// The info object comes from the server's own ConfigurationHelper, so it matches that
			// server's configuration types.
			IEventTypeGroupInfo eventTypeGroupInfo = serverInfo.ConfigurationHelper.CreateEventTypeGroupInfo();
			// A server group holds no event types of its own. An empty array, not null, keeps the
			// EventTypes loop from throwing.
			eventTypeGroupInfo.EventTypes = new Guid[] { };
			eventTypeGroupInfo.Name = serverInfo.Name;
			// The group id is the server's id, which is what equality and hashing use for this
			// group.
			eventTypeGroupInfo.GroupId = serverInfo.Id;

			// When a server has no configuration loaded, an empty array is used instead of null,
			// so the group shows as having no children.
			if (serverInfo.ConfigurationInfo != null)
				eventTypeGroupInfo.EventTypeGroups = serverInfo.ConfigurationInfo.EventTypeGroups;
			else
				eventTypeGroupInfo.EventTypeGroups = serverInfo.ConfigurationHelper.CreateEventTypeGroupInfoArray(0);

			// Passing true and serverInfo makes this group add server groups for this server's own
			// child servers when its sub-groups are read.
			EventTypeGroup newEventTypeGroup = new EventTypeGroup(serverConfiguration, eventTypeGroupInfo, true, serverInfo);
			// ServerId is set to the server's id, the same value used as the group id above.
			newEventTypeGroup.ServerId = serverInfo.Id;
			return newEventTypeGroup;
		}
	}

	/// <summary>
    /// An event type with a number of sub event types. Used in VideoOS.Platform.ConfigurationItems.EventTypeGroup objects. Read only.
    /// </summary>
    public sealed class EventType : ConfigurationItem
    {
        /// <summary>
        /// Field contains instance of event type the specific properties.
        /// </summary>
		private IEventTypeInfo _eventTypeInfo;
        
		/// <summary>
        /// Gets the event type ID.
        /// </summary>
        /// <value>The event type ID.</value>
        public Guid EventTypeId
        {
            // This and Name read through to the server-supplied info.
            get { return _eventTypeInfo.EventTypeId; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>Name.</value>
        public string Name
        {
            get { return _eventTypeInfo.Name; }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="eventTypeInfo">Event type information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal EventType(IServerConfiguration serverConfiguration, IEventTypeInfo eventTypeInfo)
            : base(serverConfiguration)
        {
            // The event type info is held by reference and not validated.
            _eventTypeInfo = eventTypeInfo;
        }
    }

    /// <summary>
    /// A group containing other groups and 0, 1 or more Cameras. Read only.
    /// </summary>
    public sealed class CameraGroup : Group
    {
        /// <summary>
        /// Field contains instance of camera group the specific properties.
        /// </summary>
        private ICameraGroupInfo _cameraGroupInfo;

        /// <summary>
        /// Gets all sub camera groups.
        /// </summary>
        public ReadOnlyCollection<CameraGroup> CameraGroups
        {
            get
            {
                // The camera groups rebuild their wrappers on every read, the same as the event
                // type groups.
                List<CameraGroup> newCameraGroups = new List<CameraGroup>();

                // First emulate a root - containing the slaves
                if (_serverInfo != null)
                {
                    // Each element is cast to the concrete ServerInfo type, so an element of
                    // another IServerInfo type throws InvalidCastException. Server groups come
                    // first.
                    foreach (ServerInfo server in _serverInfo.Slaves)
                        newCameraGroups.Add(CreateCameraGroup(server, ServerConfig));
                }

                // A null array is treated as empty. Unlike the event type groups, child ids are
                // used as they are and never filled in.
                if (_cameraGroupInfo.CameraGroups != null)
                {
                    foreach (ICameraGroupInfo cameraGroupInfo in _cameraGroupInfo.CameraGroups)
                    {
						newCameraGroups.Add(new CameraGroup(ServerConfig, cameraGroupInfo));
                    }
                }
                return new ReadOnlyCollection<CameraGroup>(newCameraGroups);
            }
        }

        /// <summary>
        /// Gets all cameras.
        /// </summary>
        public ReadOnlyCollection<Camera> Cameras
        {
            get
            {
                List<Camera> newCameras = new List<Camera>();

                // Each Guid is a camera id despite the variable name. A null Cameras array throws.
                foreach (Guid groupId in _cameraGroupInfo.Cameras)
                {   
                    Camera camera = ServerConfig.GetCamera(groupId); 
			        // Ids that do not resolve to a camera are skipped, so the result can be
			        // shorter than the id list.
			        if(camera != null)
				        newCameras.Add(camera);
                }

                return new ReadOnlyCollection<Camera>(newCameras);
            }
        }

        /// <summary>
        /// Create an actual instance to use in DRARIVEL.
        /// </summary>
        /// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
        /// </param><param name="cameraGroupInfo">Camera Group information object received from the configuration server
        /// </param>
        /// <remarks>Developer should never call this.</remarks>
		internal CameraGroup(IServerConfiguration serverConfiguration, ICameraGroupInfo cameraGroupInfo)
            : base(serverConfiguration, cameraGroupInfo)
        {
            // The typed info is the same object held by the base class.
            this._cameraGroupInfo = cameraGroupInfo;
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="cameraGroupInfo">Camera Group information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal CameraGroup(IServerConfiguration serverConfiguration, ICameraGroupInfo cameraGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, cameraGroupInfo, isManagementServer, serverInfo)
		{
			// The typed info is the same object given to the base constructor.
			this._cameraGroupInfo = cameraGroupInfo;
		}

		/// <summary>
		/// Create a CameraGroup object representing the structure of a Server (for Matrix support if a management server is configured as parent/child configuration)
		/// </summary>
		/// <param name="serverInfo">Information about the specific server</param>
		/// <param name="serverConfiguration">Configured server</param>
		/// <returns></returns>
		internal static CameraGroup CreateCameraGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			ICameraGroupInfo cameraGroupInfo = serverInfo.ConfigurationHelper.CreateCameraGroupInfo();
			// The group takes the server's id, so it equals any other CameraGroup with that id.
			cameraGroupInfo.GroupId = serverInfo.Id;
			cameraGroupInfo.Name = serverInfo.Name;
			// When no configuration is loaded, an empty array is used so the server shows as
			// having no sub-groups instead of returning null.
			if (serverInfo.ConfigurationInfo != null)
				cameraGroupInfo.CameraGroups = serverInfo.ConfigurationInfo.CameraGroups;
			else
				cameraGroupInfo.CameraGroups = serverInfo.ConfigurationHelper.CreateCameraGroupInfoArray(0);
			// A server group has no cameras of its own, and the empty array keeps the Cameras loop
			// from throwing.
			cameraGroupInfo.Cameras = new Guid[] { };

			// This creates a group marked as a management server that carries serverInfo, so
			// reading its sub-groups expands that server's own child servers.
			CameraGroup newCameraGroup = new CameraGroup(serverConfiguration, cameraGroupInfo, true, serverInfo);
			// ServerId matches the id assigned above.
			newCameraGroup.ServerId = serverInfo.Id;
			return newCameraGroup;
		}
	}

    /// <summary>
    /// A group containing other groups and 0, 1 or more Input objects. Read only.
    /// </summary>
    public sealed class InputGroup : Group
    {
        /// <summary>
        /// Field contains instance of intput group the specific properties.
        /// </summary>
        private IInputGroupInfo _inputGroupInfo;

		/// <summary>
		/// Gets all sub input groups.
		/// </summary>
		public ReadOnlyCollection<InputGroup> InputGroups
		{
			get
			{
				List<InputGroup> newInputGroups = new List<InputGroup>();

				// First emulate a root - containing the slaves
				if (_serverInfo != null)
				{
					// Elements are cast to ServerInfo, as in the camera groups. Server groups are
					// listed first.
					foreach (ServerInfo server in _serverInfo.Slaves)
						newInputGroups.Add(CreateInputGroup(server, ServerConfig));
				}

				// A null array is treated as no configured sub-groups, as in the other group types.
				if (_inputGroupInfo.InputGroups != null)
				{
					foreach (IInputGroupInfo inputGroupInfo in _inputGroupInfo.InputGroups)
					{
						newInputGroups.Add(new InputGroup(ServerConfig, inputGroupInfo));
					}
				}

				return new ReadOnlyCollection<InputGroup>(newInputGroups);
			}
		}

        /// <summary>
        /// Gets the inputs.
        /// </summary>
        /// <value>Inputs.</value>
        public ReadOnlyCollection<Input> Inputs
        {
            get
            {
                List<Input> newInputs = new List<Input>();

                // Each Guid is an input id. A null array throws.
                foreach (Guid groupId in _inputGroupInfo.Inputs)
                {
			        Input input = ServerConfig.GetInput(groupId);
			        // Ids that do not resolve to an input are skipped.
			        if (input != null)
				        newInputs.Add(input);
                }

                return new ReadOnlyCollection<Input>(newInputs);
            }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="inputGroupInfo">Input Group information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal InputGroup(IServerConfiguration serverConfiguration, IInputGroupInfo inputGroupInfo)
            : base(serverConfiguration, inputGroupInfo)
        {
            // The typed info is the same object held by the base class.
            this._inputGroupInfo = inputGroupInfo;
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.</param>
		/// <param name="inputGroupInfo">Input Group information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal InputGroup(IServerConfiguration serverConfiguration, IInputGroupInfo inputGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, inputGroupInfo, isManagementServer, serverInfo)
		{
			// The typed info is the same object given to the base constructor.
			this._inputGroupInfo = inputGroupInfo;
		}

		/// <summary>
		/// Create a InputGroup object representing the structure of a Server (for Matrix support if a management server is configured as parent/child configuration)
		/// </summary>
		/// <param name="serverInfo">Information about the specific server</param>
		/// <param name="serverConfiguration">Configured server</param>
		/// <returns></returns>
		internal static InputGroup CreateInputGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			IInputGroupInfo inputGroupInfo = serverInfo.ConfigurationHelper.CreateInputGroupInfo();
			// The group takes the server's id and name.
			inputGroupInfo.GroupId = serverInfo.Id;
			inputGroupInfo.Name = serverInfo.Name;
			// An empty array is used instead of null when the server has no configuration.
			if (serverInfo.ConfigurationInfo != null)
				inputGroupInfo.InputGroups = serverInfo.ConfigurationInfo.InputGroups;
			else
				inputGroupInfo.InputGroups = serverInfo.ConfigurationHelper.CreateInputGroupInfoArray(0);
			// The empty input list keeps the Inputs loop from throwing.
			inputGroupInfo.Inputs = new Guid[] { };

			// This creates a server-marked group that expands the server's child servers.
			InputGroup newInputGroup = new InputGroup(serverConfiguration, inputGroupInfo, true, serverInfo);
			// ServerId equals the group id set above.
			newInputGroup.ServerId = serverInfo.Id;
			return newInputGroup;
		}
	}

    /// <summary>
    /// A group containing other groups and 0, 1 or more Output objects. Read only.
    /// </summary>
    public sealed class OutputGroup : Group
    {
        /// <summary>
        /// Field contains instance of output group the specific properties.
        /// </summary>
        private IOutputGroupInfo _outputGroupInfo;

        /// <summary>
        /// Gets all sub output groups.
        /// </summary>
        public ReadOnlyCollection<OutputGroup> OutputGroups
        {
            get
            {
                List<OutputGroup> newOutputGroups = new List<OutputGroup>();

				// First emulate a root - containing the slaves
				if (_serverInfo != null)
				{
					// This loop uses IServerInfo without a concrete cast, like the event type
					// groups. Server groups come first.
					foreach (IServerInfo server in _serverInfo.Slaves)
						newOutputGroups.Add(CreateOutputGroup(server, ServerConfig));
				}

                // A null array is treated as no configured sub-groups.
                if (_outputGroupInfo.OutputGroups != null)
                {
                    foreach (IOutputGroupInfo outputGroupInfo in _outputGroupInfo.OutputGroups)
                    {
						newOutputGroups.Add(new OutputGroup(ServerConfig, outputGroupInfo));
                    }
                }
                return new ReadOnlyCollection<OutputGroup>(newOutputGroups);
            }
        }



        /// <summary>
        /// Gets the outputs.
        /// </summary>
        /// <value>Outputs.</value>
        public ReadOnlyCollection<Output> Outputs
        {
            get
            {
                List<Output> newOutputs = new List<Output>();

                // Each Guid is an output id. A null array throws.
                foreach (Guid groupId in _outputGroupInfo.Outputs)
                {
			        Output output = ServerConfig.GetOutput(groupId);
			        // Ids that do not resolve to an output are skipped.
			        if (output != null)
				        newOutputs.Add(output);
                }

                return new ReadOnlyCollection<Output>(newOutputs);
            }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="outputGroupInfo">Output Group information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal OutputGroup(IServerConfiguration serverConfiguration, IOutputGroupInfo outputGroupInfo)
            : base(serverConfiguration, outputGroupInfo)
        {
            // The typed info is the same object held by the base class.
            this._outputGroupInfo = outputGroupInfo;
			
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="outputGroupInfo">Output Group information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal OutputGroup(IServerConfiguration serverConfiguration, IOutputGroupInfo outputGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, outputGroupInfo, isManagementServer, serverInfo)
		{
			// The typed info is the same object given to the base constructor.
			this._outputGroupInfo = outputGroupInfo;
		}

		/// <summary>
		/// Create a OutputGroup object representing the structure of a Server (for Matrix support if a management server is configured as parent/child configuration)
		/// </summary>
		/// <param name="serverInfo">Information about the specific server</param>
		/// <param name="serverConfiguration">Configured server</param>
		/// <returns></returns>
		internal static OutputGroup CreateOutputGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			IOutputGroupInfo outputGroupInfo = serverInfo.ConfigurationHelper.CreateOutputGroupInfo();
			// The group takes the server's id and name.
			outputGroupInfo.GroupId = serverInfo.Id;
			outputGroupInfo.Name = serverInfo.Name;
			// An empty array is used instead of null when the server has no configuration.
			if (serverInfo.ConfigurationInfo != null)
				outputGroupInfo.OutputGroups = serverInfo.ConfigurationInfo.OutputGroups;
			else
				outputGroupInfo.OutputGroups = serverInfo.ConfigurationHelper.CreateOutputGroupInfoArray(0);
			// A server group owns no outputs, and the empty array keeps the loop safe.
			outputGroupInfo.Outputs = new Guid[] { };

			// This creates a server-marked group that expands the server's child servers.
			OutputGroup newOutputGroup = new OutputGroup(serverConfiguration, outputGroupInfo, true, serverInfo);
			// ServerId equals the group id set above.
			newOutputGroup.ServerId = serverInfo.Id;
			return newOutputGroup;
		}
	}

    /// <summary>
    /// A group containing other groups and 0, 1 or more Microphone objects. Read only.
    /// </summary>
    public sealed class MicrophoneGroup : Group
    {
        /// <summary>
        /// Field contains instance of microphone group the specific properties.
        /// </summary>
        private IMicrophoneGroupInfo _microphoneGroupInfo;

        /// <summary>
        /// Gets all sub microphone groups.
        /// </summary>
        public ReadOnlyCollection<MicrophoneGroup> MicrophoneGroups
        {
            get
            {
                List<MicrophoneGroup> newMicrophoneGroups = new List<MicrophoneGroup>();

                // First emulate a root - containing the slaves
                if (_serverInfo != null)
                {
                    // Elements are cast to ServerInfo, and any other implementation throws. Server
                    // groups come first.
                    foreach (ServerInfo server in _serverInfo.Slaves)
                        newMicrophoneGroups.Add(CreateMicrophoneGroup(server, ServerConfig));
                }

                // A null array is treated as no configured sub-groups.
                if (_microphoneGroupInfo.MicrophoneGroups != null)
                {
                    foreach (IMicrophoneGroupInfo microphoneGroupInfo in _microphoneGroupInfo.MicrophoneGroups)
                    {
						newMicrophoneGroups.Add(new MicrophoneGroup(ServerConfig, microphoneGroupInfo));
                    }
                }
                return new ReadOnlyCollection<MicrophoneGroup>(newMicrophoneGroups);
            }
        }

        /// <summary>
        /// Gets the microphones.
        /// </summary>
        /// <value>Microphones.</value>
        public ReadOnlyCollection<Microphone> Microphones
        {
            get
            {
                List<Microphone> newMicrophones = new List<Microphone>();

                // Each Guid is a microphone id. A null array throws.
                foreach (Guid groupId in _microphoneGroupInfo.Microphones)
                {
			        Microphone microphone = ServerConfig.GetMicrophone(groupId);
			        // Ids that do not resolve to a microphone are skipped.
			        if (microphone != null)
				        newMicrophones.Add(microphone);
                }

                return new ReadOnlyCollection<Microphone>(newMicrophones);
            }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="microphoneGroupInfo">Microphone Group information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal MicrophoneGroup(IServerConfiguration serverConfiguration, IMicrophoneGroupInfo microphoneGroupInfo)
            : base(serverConfiguration, microphoneGroupInfo)
        {
            // The typed info is the same object held by the base class.
            this._microphoneGroupInfo = microphoneGroupInfo;
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="microphoneGroupInfo">Microphone Group information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal MicrophoneGroup(IServerConfiguration serverConfiguration, IMicrophoneGroupInfo microphoneGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, microphoneGroupInfo, isManagementServer, serverInfo)
		{
			// The typed info is the same object given to the base constructor.
			this._microphoneGroupInfo = microphoneGroupInfo;
		}

		/// <summary>
		/// Create a MicrophoneGroup object representing the structure of a Server (for Matrix support if a management server is configured as parent/child configuration)
		/// </summary>
		/// <param name="serverInfo">Information about the specific server</param>
		/// <param name="serverConfiguration">Configured server</param>
		/// <returns></returns>
		internal static MicrophoneGroup CreateMicrophoneGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			IMicrophoneGroupInfo microphoneGroupInfo = serverInfo.ConfigurationHelper.CreateMicrophoneGroupInfo();
			// The group takes the server's id and name.
			microphoneGroupInfo.GroupId = serverInfo.Id;
			microphoneGroupInfo.Name = serverInfo.Name;
			// An empty array is used instead of null when the server has no configuration.
			if (serverInfo.ConfigurationInfo != null)
				microphoneGroupInfo.MicrophoneGroups = serverInfo.ConfigurationInfo.MicrophoneGroups;
			else
				microphoneGroupInfo.MicrophoneGroups = serverInfo.ConfigurationHelper.CreateMicrophoneGroupInfoArray(0);
			// A server group owns no microphones, and the empty array keeps the loop safe.
			microphoneGroupInfo.Microphones = new Guid[] { };

			// This creates a server-marked group that expands the server's child servers.
			MicrophoneGroup newMicrophoneGroup = new MicrophoneGroup(serverConfiguration, microphoneGroupInfo, true, serverInfo);
			// ServerId equals the group id set above.
			newMicrophoneGroup.ServerId = serverInfo.Id;
			return newMicrophoneGroup;
		}
	}

    /// <summary>
    /// A group containing other groups and 0, 1 or more Speaker objects. Read only.
    /// </summary>
    public sealed class SpeakerGroup : Group
    {
        /// <summary>
        /// Field contains instance of speaker group the specific properties.
        /// </summary>
        private ISpeakerGroupInfo _speakerGroupInfo;

        /// <summary>
        /// Gets all sub speaker groups.
        /// </summary>
        public ReadOnlyCollection<SpeakerGroup> SpeakerGroups
        {
            get
            {
                List<SpeakerGroup> newSpeakerGroups = new List<SpeakerGroup>();

                // First emulate a root - containing the slaves
                if (_serverInfo != null)
                {
                    // Elements are cast to ServerInfo, and any other implementation throws. Server
                    // groups come first.
                    foreach (ServerInfo server in _serverInfo.Slaves)
                        newSpeakerGroups.Add(CreateSpeakerGroup(server, ServerConfig));
                }

                // A null array is treated as no configured sub-groups.
                if (_speakerGroupInfo.SpeakerGroups != null)
                {
                    foreach (ISpeakerGroupInfo speakerGroupInfo in _speakerGroupInfo.SpeakerGroups)
                    {
                        newSpeakerGroups.Add(new SpeakerGroup(ServerConfig, speakerGroupInfo));
                    }
                }
                return new ReadOnlyCollection<SpeakerGroup>(newSpeakerGroups);
            }
        }

        /// <summary>
        /// Gets the speakers.
        /// </summary>
        /// <value>Speakers.</value>
        public ReadOnlyCollection<Speaker> Speakers
        {
            get
            {
                List<Speaker> newSpeakers = new List<Speaker>();

                // Each Guid is a speaker id. A null array throws.
                foreach (Guid groupId in _speakerGroupInfo.Speakers)
                {
			        Speaker speaker = ServerConfig.GetSpeaker(groupId);
			        // Ids that do not resolve to a speaker are skipped.
			        if (speaker != null)
				        newSpeakers.Add(speaker);
                }

                return new ReadOnlyCollection<Speaker>(newSpeakers);
            }
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="speakerGroupInfo">Speaker Group information object received from the configuration server
		/// </param>
		/// <remarks>Developer should never call this.</remarks>
		internal SpeakerGroup(IServerConfiguration serverConfiguration, ISpeakerGroupInfo speakerGroupInfo)
            : base(serverConfiguration, speakerGroupInfo)
        {
            // The typed info is the same object held by the base class.
            this._speakerGroupInfo = speakerGroupInfo;
        }

		/// <summary>
		/// Create an actual instance to use in DRARIVEL.
		/// </summary>
		/// <param name="serverConfiguration">Main object to use filling in parent ServerConfiguration object.
		/// </param><param name="speakerGroupInfo">Speaker Group information object received from the configuration server</param>
		/// <param name="isManagementServer">Is this group representing a management server</param>
		/// <param name="serverInfo">The information about the server the hardware is related to</param>
		/// <remarks>Developer should never call this.</remarks>
		internal SpeakerGroup(IServerConfiguration serverConfiguration, ISpeakerGroupInfo speakerGroupInfo,
			bool isManagementServer, IServerInfo serverInfo)
			: base(serverConfiguration, speakerGroupInfo, isManagementServer, serverInfo)
		{
			// The typed info is the same object given to the base constructor.
			this._speakerGroupInfo = speakerGroupInfo;
		}

		/// <summary>
		/// Create a SpeakerGroup object representing the structure of a Server (for Matrix support if a management server is configured as parent/child configuration)
		/// </summary>
		/// <param name="serverInfo">Information about the specific server</param>
		/// <param name="serverConfiguration">Configured server</param>
		/// <returns></returns>
		internal static SpeakerGroup CreateSpeakerGroup(IServerInfo serverInfo, IServerConfiguration serverConfiguration)
		{
			ISpeakerGroupInfo speakerGroupInfo = serverInfo.ConfigurationHelper.CreateSpeakerGroupInfo();
			// The group takes the server's id and name.
			speakerGroupInfo.GroupId = serverInfo.Id;
			speakerGroupInfo.Name = serverInfo.Name;
			// An empty array is used instead of null when the server has no configuration.
			if (serverInfo.ConfigurationInfo != null)
				speakerGroupInfo.SpeakerGroups = serverInfo.ConfigurationInfo.SpeakerGroups;
			else
				speakerGroupInfo.SpeakerGroups = serverInfo.ConfigurationHelper.CreateSpeakerGroupInfoArray(0);
			// A server group owns no speakers, and the empty array keeps the loop safe.
			speakerGroupInfo.Speakers = new Guid[] { };

			// This creates a server-marked group that expands the server's child servers.
			SpeakerGroup newSpeakerGroup = new SpeakerGroup(serverConfiguration, speakerGroupInfo, true, serverInfo);
			// ServerId equals the group id set above.
			newSpeakerGroup.ServerId = serverInfo.Id;
			return newSpeakerGroup;
		}
	}
}
