using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// VmoObject representing a device in the configuration
    /// </summary>
    [EntityName("Device")]
    public abstract class Device : VmoObjectGuidBased, IUpdatable
    {
        internal Device(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        #region Public getters and setters for properties

        // Getters and Setters for VmoProperties
        internal string HardwareId { get { return GetPropertyValue<string>("HardwareId"); } }

        /// <summary>
        /// These ids are kept internal and used only to resolve the Hardware and RecordingServer
        /// objects.
        /// </summary>
        internal string RecordingServerId { get { return GetPropertyValue<string>("RecordingServerId"); } }

        /// <summary>
        ///  Property containing the name of device.
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// Property containing the description of device.
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue("Description", value); }
        }


        /// <summary>
        /// Gets or sets the property that determines whether the device is enabled or not
        /// </summary>
        public bool Enabled
        {
            get { return GetPropertyValue<bool>("Enabled"); }
            set { SetPropertyValue("Enabled", value); }
        }

        /// <summary>
        /// Read only. Gets the device type for the device
        /// </summary>
        public DeviceType DeviceType
        {
            // Read-only: there is no setter, so the device type cannot be changed through this
            // object.
            get { return GetPropertyValue<DeviceType>("DeviceType"); }
        }

        /// <summary>
        /// The position/index of the device on its hardware unit.
        /// Camera devices are typically indexed from zero ("0").
        /// </summary>
        public int DeviceIndex
        {
            // Read-only: the index is fixed by the device's position on its hardware unit.
            get { return GetPropertyValue<int>("DeviceIndex"); }
        }

        /// <summary>
        /// Gets or sets the property that determines the location of the device (position using a standardized GIS string)
        /// </summary>
        public string GisPoint
        {
            get { return GetPropertyValue<string>("GisPoint"); }
            // The value is stored as given. No format check is done here.
            set { SetPropertyValue("GisPoint", value); }
        }

        /// <summary>
        /// Gets or sets the short name shown in Map-Viewer on the device bookmark icon
        /// </summary>
        public string ShortName
        {
            get { return GetPropertyValue<string>("ShortName"); }
            set { SetPropertyValue("ShortName", value); }
        }

        /// <summary>
        /// Gets or sets the map icon id used by the device (id is relative to the DeviceType)
        /// </summary>
        public int Icon
        {
            get { return GetPropertyValue<int>("Icon"); }
            // The icon id is interpreted relative to DeviceType, so the same number can mean
            // different icons for different device types.
            set { SetPropertyValue("Icon", value); }
        }

        /// <summary>
        /// Gets or sets the direction of the coverage cone (in degrees), centered around the z-axis
        /// </summary>
        public double CoverageDirection
        {
            // The value is stored as given, with no range or unit normalisation applied here.
            get { return GetPropertyValue<double>("CoverageDirection"); }
            set { SetPropertyValue("CoverageDirection", value); }
        }

        /// <summary>
        /// Gets or sets the depth of the coverage cone
        /// </summary>
        public double CoverageDepth
        {
            get { return GetPropertyValue<double>("CoverageDepth"); }
            set { SetPropertyValue("CoverageDepth", value); }
        }

        /// <summary>
        /// Gets or sets the view angle of the coverage cone (in degrees)
        /// </summary>
        public double CoverageFieldOfView
        {
            // The value is stored as given, with no range check applied here.
            get { return GetPropertyValue<double>("CoverageFieldOfView"); }
            set { SetPropertyValue("CoverageFieldOfView", value); }
        }

        #endregion

        #region Schema supported actions

        /// <summary>
        /// Create link to another device
        /// </summary>
        /// <param name="deviceId">the GUID as string of the other device</param>
        public void AddDeviceLink(string deviceId)
        {
            // A null and an empty id are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(deviceId)) throw new ArgumentNullException("deviceId");
        }

        /// <summary>
        /// Remove linkt to another device
        /// </summary>
        /// <param name="deviceId">the GUID as string of the other device</param>
        public void RemoveDeviceLink(string deviceId)
        {
            // A null and an empty id are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(deviceId)) throw new ArgumentNullException("deviceId");
        }
        #endregion

        #region Parent/children

        /// <summary>
        /// Get Hardware for this device
        /// </summary>
        public Hardware Hardware
        {
            // The hardware is resolved from the internal HardwareId property on each read, so
            // every read goes through GetObjectById.
            get { return GetObjectById<Hardware>(HardwareId); }
        }

        /// <summary>
        /// Get RecordingServer for this device
        /// </summary>
        public RecordingServer RecordingServer
        {
            // The recording server is resolved from RecordingServerId on each read, so every read
            // goes through GetObjectById.
            get { return GetObjectById<RecordingServer>(RecordingServerId); }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Refreshes the member attributes for current instance only, not contained objects,
        /// adjusts for changes done outside current client/session. In many cases these changes
        /// are close in time, so it will be automatically picked up up approximately 6 seconds
        /// later. If you have access to several clients or several sessions to the server while
        /// adjusting configuration, you should use the Refresh method if changes are done outside
        /// current session.
        /// </summary>
        public void Refresh()
        {
            // Refresh reloads only this object's attributes. Both flags are false, so contained
            // objects are not refreshed.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }
        #endregion

        #region IUpdatable

        /// <summary>
        /// Update the Vmo in the system
        /// </summary>
        public void Update()
        {
            // The version check runs first, so on an older server the call throws before the
            // object state is checked or anything is sent.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            ThrowIfNotCreatedOrDeleted();
            // All locally set property values are sent in one call. Setters alone do not persist
            // anything.
            Repository.UpdateObject(this);
        }
        #endregion

        /// <summary>
        /// Gets whether custom properties are supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if custom properties are supported; otherwise, <c>false</c>.
        /// </value>

        public override bool IsCustomPropertiesSupported
        {
            // Always false for every device type, so custom properties are not offered on devices.
            get { return false; }
        }

    }

    /// <summary>
    /// VmoObject representing an Input device in the configuration
    /// </summary>
    [EntityName("InputDevice")]
    public class InputDevice : Device
    {
        internal InputDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        #region Permissions
        /// <summary>
        /// Internal method for converting actionId to PermissionSetBase
        /// </summary>
        /// <param name="actionId">Action</param>
        /// <returns></returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // This maps an action id to the input-device permission set, so base permission code
            // produces input-specific results.
            return InputDevicePermissionSet.CreateFromActionId(actionId);
        }

        /// <summary>
        /// Enum all available permissions this role have
        /// </summary>
        /// <returns>Array of InputDevicePermissionInfo</returns>
        public InputDevicePermissionInfo[] EnumPermissions()
        {
            return base.EnumPermissions<InputDevicePermissionInfo>();
        }

        /// <summary>
        /// Enum permissions that this role has for the requested permissionset
        /// </summary>
        /// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
        /// <returns>Array of PermissionInfos</returns>
        public InputDevicePermissionInfo[] EnumPermissions(InputDevicePermissionSet permissions)
        {
            return base.EnumPermissions<InputDevicePermissionInfo>(permissions);
        }

        /// <summary>
        /// Enum all effective permissions a identity has for each device
        /// </summary>
        /// <param name="identity">Uniqe user name or Role name who to ask about, in the form of type\username for users. Type is one of [AD, Basic, Windows]. Eg. [AD]\JSmith</param>
        /// <returns>Array of PermissionInfos</returns>
        public InputDevicePermissionInfo[] EnumPermissions(string identity)
        {
            // With no set given, the query covers all permissions supported by the current server
            // version.
            return base.EnumPermissions<InputDevicePermissionInfo>(identity, InputDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Enum permissions that an identity has for the requested permissionset
        /// </summary>
        /// <param name="identity">identity</param>
        /// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
        /// <returns>Array of PermissionInfos</returns>
        public InputDevicePermissionInfo[] EnumPermissions(string identity, InputDevicePermissionSet permissions)
        {
            return base.EnumPermissions<InputDevicePermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Get effective permissions an identity has
        /// </summary>
        /// <param name="identity">identity</param>
        /// <returns>Item that represent all the permissions that are granted</returns>
        public InputDevicePermissionSet EffectivePermissions(string identity)
        {
            // This delegates to the two-argument overload with the permissions supported by the
            // current server version.
            return EffectivePermissions(identity, InputDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Get effective permissions an identity has for a selected set of permissions
        /// </summary>
        /// <param name="identity">identity</param>
        /// <param name="permissions"> The permission set that the saved permissions will be limited to before returning them</param>
        /// <returns>Item that represent all the permissions that are granted</returns>
        public InputDevicePermissionSet EffectivePermissions(string identity, InputDevicePermissionSet permissions)
        {
            return base.EffectivePermissions(identity, permissions);
        }

        /// <summary>
        /// Allow provided permissions to the specified role.
        /// </summary>
        /// <param name="permissions">The permissions to set</param>
        /// <param name="role">Identity to apply permission to</param>
        public void Allow(InputDevicePermissionSet permissions, Role role)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            // The role name becomes a "[VideoOS]\name" identity, for example "[VideoOS]\Guards",
            // formatted with the invariant culture.
            string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
            base.Allow(permissions, identity);
        }

        /// <summary>
        /// Allow provided permissions to the specified role or roles.
        /// Permissions to all listed roles will be set.
        /// </summary>
        /// <param name="permissions">The permissions to set</param>
        /// <param name="roles">Identity or identities to apply permission to</param>
        public void Allow(InputDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
                throw new ArgumentNullException("roles");

            var identities = new List<string>();

            // Every role is validated before the base call, so a null element means nothing is
            // granted to any role.
            foreach (var role in roles)
            {
                if (role == null)
                    throw new ArgumentException("Array can't contain null elements", "roles");

                var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
                identities.Add(identity);
            }

            base.Allow(permissions, identities.ToArray());
        }

        /// <summary>
        /// Revoke permissions from the specified role.
        /// </summary>
        /// <param name="permissions">The permissions to revoke</param>
        /// <param name="role">Identity to remove permission from</param>
        public void Revoke(InputDevicePermissionSet permissions, Role role)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            // This uses the same identity format as Allow, so revokes match grants made here.
            string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
            base.Revoke(permissions, identity);
        }

        /// <summary>
        /// Revoke permissions from the specified role or roles.
        /// Permissions from all listed roles will be revoked.
        /// </summary>
        /// <param name="permissions">The permissions to revoke</param>
        /// <param name="roles">Identity or identities to remove permission from</param>
        public void Revoke(InputDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
                throw new ArgumentNullException("roles");

            var identities = new List<string>();

            // A null element throws before base.Revoke runs, so no role's permissions change.
            foreach (var role in roles)
            {
                if (role == null)
                    throw new ArgumentException("Array can't contain null elements", "roles");

                var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
                identities.Add(identity);
            }

            base.Revoke(permissions, identities.ToArray());
        }
		#endregion
    }

	/// <summary>
	/// VmoObject representing a metadata device in the configuration
	/// </summary>
	[EntityName("MetadataDevice")]
	public class MetadataDevice : RecordingDevice
	{
		internal MetadataDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
			base(internalId, objectProperties, relations, repositories, isInitialized)
		{ }

		#region Permissions
		/// <summary>
		/// Internal method for converting actionId to PermissionSetBase
		/// </summary>
		/// <param name="actionId">Action</param>
		/// <returns></returns>
		protected override PermissionSetBase PermissionSetFromActionId(string actionId)
		{
			// This maps an action id to the metadata-device permission set for the typed
			// permission results.
			return MetadataDevicePermissionSet.CreateFromActionId(actionId);
		}

		/// <summary>
		/// Enum all available permissions this role have
		/// </summary>
		/// <returns>Array of MetadataDevicePermissionInfo</returns>
		public MetadataDevicePermissionInfo[] EnumPermissions()
		{
			return base.EnumPermissions<MetadataDevicePermissionInfo>();
		}

		/// <summary>
		/// Enum permissions that this role has for the requested permissionset
		/// </summary>
		/// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
		/// <returns>Array of PermissionInfos</returns>
		public MetadataDevicePermissionInfo[] EnumPermissions(MetadataDevicePermissionSet permissions)
		{
			return base.EnumPermissions<MetadataDevicePermissionInfo>(permissions);
		}

		/// <summary>
		/// Enum all effective permissions a identity has for each device
		/// </summary>
		/// <param name="identity">Uniqe user name or Role name who to ask about, in the form of type\username for users. Type is one of [AD, Basic, Windows]. Eg. [AD]\JSmith</param>
		/// <returns>Array of PermissionInfos</returns>
		public MetadataDevicePermissionInfo[] EnumPermissions(string identity)
		{
			// The default permission scope follows the server version, so results can differ
			// between servers.
			return base.EnumPermissions<MetadataDevicePermissionInfo>(identity, MetadataDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
		}

		/// <summary>
		/// Enum permissions that an identity has for the requested permissionset
		/// </summary>
		/// <param name="identity">identity</param>
		/// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
		/// <returns>Array of PermissionInfos</returns>
		public MetadataDevicePermissionInfo[] EnumPermissions(string identity, MetadataDevicePermissionSet permissions)
		{
			return base.EnumPermissions<MetadataDevicePermissionInfo>(identity, permissions);
		}

		/// <summary>
		/// Get effective permissions an identity has
		/// </summary>
		/// <param name="identity">identity</param>
		/// <returns>Item that represent all the permissions that are granted</returns>
		public MetadataDevicePermissionSet EffectivePermissions(string identity)
		{
			// This delegates to the two-argument overload with the permissions supported by the
			// current server version.
			return EffectivePermissions(identity, MetadataDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
		}

		/// <summary>
		/// Get effective permissions an identity has for a selected set of permissions
		/// </summary>
		/// <param name="identity">identity</param>
		/// <param name="permissions"> The permission set that the saved permissions will be limited to before returning them</param>
		/// <returns>Item that represent all the permissions that are granted</returns>
		public MetadataDevicePermissionSet EffectivePermissions(string identity, MetadataDevicePermissionSet permissions)
		{
			return base.EffectivePermissions(identity, permissions);
		}

		/// <summary>
		/// Allow provided permissions to the specified role.
		/// </summary>
		/// <param name="permissions">The permissions to set</param>
		/// <param name="role">Identity to apply permission to</param>
		public void Allow(MetadataDevicePermissionSet permissions, Role role)
		{
			if (role == null)
				throw new ArgumentNullException("role");

			// The role becomes the identity "[VideoOS]\name" with invariant formatting.
			string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
			base.Allow(permissions, identity);
		}

		/// <summary>
		/// Allow provided permissions to the specified role or roles.
		/// Permissions to all listed roles will be set.
		/// </summary>
		/// <param name="permissions">The permissions to set</param>
		/// <param name="roles">Identity or identities to apply permission to</param>
		public void Allow(MetadataDevicePermissionSet permissions, Role[] roles)
		{
			if (roles == null)
				throw new ArgumentNullException("roles");

			var identities = new List<string>();

			// All elements are checked first, so a null role aborts the call before anything is
			// granted.
			foreach (var role in roles)
			{
				if (role == null)
					throw new ArgumentException("Array can't contain null elements", "roles");

				var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
				identities.Add(identity);
			}

			base.Allow(permissions, identities.ToArray());
		}

		/// <summary>
		/// Revoke permissions from the specified role.
		/// </summary>
		/// <param name="permissions">The permissions to revoke</param>
		/// <param name="role">Identity to remove permission from</param>
		public void Revoke(MetadataDevicePermissionSet permissions, Role role)
		{
			if (role == null)
				throw new ArgumentNullException("role");

			string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
			base.Revoke(permissions, identity);
		}

		/// <summary>
		/// Revoke permissions from the specified role or roles.
		/// Permissions from all listed roles will be revoked.
		/// </summary>
		/// <param name="permissions">The permissions to revoke</param>
		/// <param name="roles">Identity or identities to remove permission from</param>
		public void Revoke(MetadataDevicePermissionSet permissions, Role[] roles)
		{
			if (roles == null)
				throw new ArgumentNullException("roles");

			var identities = new List<string>();

			// Validation finishes before base.Revoke, so a null element leaves all roles
			// unchanged.
			foreach (var role in roles)
			{
				if (role == null)
					throw new ArgumentException("Array can't contain null elements", "roles");

				var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
				identities.Add(identity);
			}

			base.Revoke(permissions, identities.ToArray());
		}
		#endregion
	}

	/// <summary>
	/// VmoObject representing a microphone device in the configuration
	/// </summary>
	[EntityName("MicrophoneDevice")]
	public class MicrophoneDevice : RecordingDevice
	{
		internal MicrophoneDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
			base(internalId, objectProperties, relations, repositories, isInitialized)
		{ }

		#region Permissions
		/// <summary>
		/// Internal method for converting actionId to PermissionSetBase
		/// </summary>
		/// <param name="actionId">Action</param>
		/// <returns></returns>
		protected override PermissionSetBase PermissionSetFromActionId(string actionId)
		{
			// This maps an action id to the microphone-device permission set for the typed
			// permission results.
			return MicrophoneDevicePermissionSet.CreateFromActionId(actionId);
		}

		/// <summary>
		/// Enum all available permissions this role have
		/// </summary>
		/// <returns>Array of MicrophoneDevicePermissionInfo</returns>
		public MicrophoneDevicePermissionInfo[] EnumPermissions()
		{
			return base.EnumPermissions<MicrophoneDevicePermissionInfo>();
		}

		/// <summary>
		/// Enum permissions that this role has for the requested permissionset
		/// </summary>
		/// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
		/// <returns>Array of PermissionInfos</returns>
		public MicrophoneDevicePermissionInfo[] EnumPermissions(MicrophoneDevicePermissionSet permissions)
		{
			return base.EnumPermissions<MicrophoneDevicePermissionInfo>(permissions);
		}

		/// <summary>
		/// Enum all effective permissions a identity has for each device
		/// </summary>
		/// <param name="identity">Uniqe user name or Role name who to ask about, in the form of type\username for users. Type is one of [AD, Basic, Windows]. Eg. [AD]\JSmith</param>
		/// <returns>Array of PermissionInfos</returns>
		public MicrophoneDevicePermissionInfo[] EnumPermissions(string identity)
		{
			// The default scope is the permission set the current server version supports.
			return base.EnumPermissions<MicrophoneDevicePermissionInfo>(identity, MicrophoneDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
		}

		/// <summary>
		/// Enum permissions that an identity has for the requested permissionset
		/// </summary>
		/// <param name="identity">identity</param>
		/// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
		/// <returns>Array of PermissionInfos</returns>
		public MicrophoneDevicePermissionInfo[] EnumPermissions(string identity, MicrophoneDevicePermissionSet permissions)
		{
			return base.EnumPermissions<MicrophoneDevicePermissionInfo>(identity, permissions);
		}

		/// <summary>
		/// Get effective permissions an identity has
		/// </summary>
		/// <param name="identity">identity</param>
		/// <returns>Item that represent all the permissions that are granted</returns>
		public MicrophoneDevicePermissionSet EffectivePermissions(string identity)
		{
			return EffectivePermissions(identity, MicrophoneDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
		}

		/// <summary>
		/// Get effective permissions an identity has for a selected set of permissions
		/// </summary>
		/// <param name="identity">identity</param>
		/// <param name="permissions"> The permission set that the saved permissions will be limited to before returning them</param>
		/// <returns>Item that represent all the permissions that are granted</returns>
		public MicrophoneDevicePermissionSet EffectivePermissions(string identity, MicrophoneDevicePermissionSet permissions)
		{
			return base.EffectivePermissions(identity, permissions);
		}

		/// <summary>
		/// Allow provided permissions to the specified role.
		/// </summary>
		/// <param name="permissions">The permissions to set</param>
		/// <param name="role">Identity to apply permission to</param>
		public void Allow(MicrophoneDevicePermissionSet permissions, Role role)
		{
			if (role == null)
				throw new ArgumentNullException("role");

			// The role becomes the identity "[VideoOS]\name" with invariant formatting.
			string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
			base.Allow(permissions, identity);
		}

		/// <summary>
		/// Allow provided permissions to the specified role or roles.
		/// Permissions to all listed roles will be set.
		/// </summary>
		/// <param name="permissions">The permissions to set</param>
		/// <param name="roles">Identity or identities to apply permission to</param>
		public void Allow(MicrophoneDevicePermissionSet permissions, Role[] roles)
		{
			if (roles == null)
				throw new ArgumentNullException("roles");

			var identities = new List<string>();

			// Every role is checked before the base call, so a single null role means nothing is
			// granted.
			foreach (var role in roles)
			{
				if (role == null)
					throw new ArgumentException("Array can't contain null elements", "roles");

				var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
				identities.Add(identity);
			}

			base.Allow(permissions, identities.ToArray());
		}

		/// <summary>
		/// Revoke permissions from the specified role.
		/// </summary>
		/// <param name="permissions">The permissions to revoke</param>
		/// <param name="role">Identity to remove permission from</param>
		public void Revoke(MicrophoneDevicePermissionSet permissions, Role role)
		{
			if (role == null)
				throw new ArgumentNullException("role");

			string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
			base.Revoke(permissions, identity);
		}

		/// <summary>
		/// Revoke permissions from the specified role or roles.
		/// Permissions from all listed roles will be revoked.
		/// </summary>
		/// <param name="permissions">The permissions to revoke</param>
		/// <param name="roles">Identity or identities to remove permission from</param>
		public void Revoke(MicrophoneDevicePermissionSet permissions, Role[] roles)
		{
			if (roles == null)
				throw new ArgumentNullException("roles");

			var identities = new List<string>();

			// A null element throws before base.Revoke runs, so no role's permissions change.
			foreach (var role in roles)
			{
				if (role == null)
					throw new ArgumentException("Array can't contain null elements", "roles");

				var identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
				identities.Add(identity);
			}

			base.Revoke(permissions, identities.ToArray());
		}
		#endregion
	}
}
