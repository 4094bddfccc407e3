using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// VmoObject representing a camera device in the configuration
    /// </summary>
    [EntityName("CameraDevice")]
    public class CameraDevice : RecordingDevice
    {
        internal CameraDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Patrolling profiles are loaded through the method passed here, not when the camera
            // object is built.
            PatrollingProfiles = new PatrollingProfileCollection(LoadPatrollingProfiles, this, isInitialized);
        }

        #region Public properties

        /// <summary>
        /// Collection containing the available Patrolling Profiles for this camera device.
        /// </summary>
        public PatrollingProfileCollection PatrollingProfiles { get; private set; }
        #endregion

        // Collections
        private PatrollingProfile[] LoadPatrollingProfiles(bool refreshCachedObjects)
        {
            // Unlike the device group loaders, this has no NotSupportedException fallback, so any
            // repository failure reaches the caller of the collection.
            return Repositories.GetObjectsByParentId<CameraDevice, PatrollingProfile>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Gets or sets the recording framerate.
        /// The framerate used for recording video.
        /// </summary>
        public double RecordingFramerate
        {
            get { return GetPropertyValue<double>("RecordingFramerate"); }
            // This only changes the local property value. The code shown here does not send
            // anything to the server.
            set { SetPropertyValue("RecordingFramerate", value); }
        }

        /// <summary>
        /// Gets or sets enable recording of keyframes only.
        /// </summary>
        public bool RecordKeyframesOnly
        {
            // The server version is checked before the property is touched, so on older servers
            // both get and set throw instead of returning a default.
            get { ThrowIfCheckVersionFail(ServerVersions.v7_0); return GetPropertyValue<bool>("RecordKeyframesOnly"); }
            set { ThrowIfCheckVersionFail(ServerVersions.v7_0); SetPropertyValue("RecordKeyframesOnly", value); }
        }

        /// <summary>
        /// Gets or sets if recording should be based on what is recorded by related device.
        /// </summary>
        public bool RecordOnRelatedDevices
        {
            // The getter and setter run the same version check as RecordKeyframesOnly, before any
            // property access.
            get { ThrowIfCheckVersionFail(ServerVersions.v7_0); return GetPropertyValue<bool>("RecordOnRelatedDevices"); }
            set { ThrowIfCheckVersionFail(ServerVersions.v7_0); SetPropertyValue("RecordOnRelatedDevices", value); }
        }

        public PrivacyProtection PrivacyProtectionSettings
        {
            get
            {
                // The version is checked first, then the settings object is looked up by the
                // camera's own InternalId, not by a separate id.
                ThrowIfCheckVersionFail(ServerVersions.v12_1);
                return GetObjectById<PrivacyProtection>(InternalId);
            }
        }

        public MotionDetection MotionDetectionSettings
        {
            get
            {
                // MotionDetection also shares the camera's InternalId, and it is guarded by a
                // lower version requirement than privacy protection.
                ThrowIfCheckVersionFail(ServerVersions.v10_1);
                return GetObjectById<MotionDetection>(InternalId);
            }
        }

		#region Permissions
        /// <summary>
        /// Internal method for converting actionId to PermissionSetBase
        /// </summary>
        /// <param name="actionId">Action</param>
        /// <returns></returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // This maps a server action id to the camera-specific permission set, so base
            // permission code can build typed results.
            return CameraDevicePermissionSet.CreateFromActionId(actionId);
        }

        /// <summary>
        /// Enum all available permissions this role have
        /// </summary>
        /// <returns>Array of CameraDevicePermissionInfo</returns>
        public CameraDevicePermissionInfo[] EnumPermissions()
        {
            return base.EnumPermissions<CameraDevicePermissionInfo>();
        }

        /// <summary>
        /// Enum permissions that this role has for the requested permissionset
        /// </summary>
        /// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
        /// <returns>Array of PermissionInfos</returns>
        public CameraDevicePermissionInfo[] EnumPermissions(CameraDevicePermissionSet permissions)
        {
            return base.EnumPermissions<CameraDevicePermissionInfo>(permissions);
        }

        /// <summary>
        /// Enum all effective permissions a identity has for each device
        /// </summary>
        /// <param name="identity">Uniqe user name or Role name who to ask about, in the form of type\username for users. Type is one of [AD, Basic, Windows]. Eg. [AD]\JSmith</param>
        /// <returns>Array of PermissionInfos</returns>
        public CameraDevicePermissionInfo[] EnumPermissions(string identity)
        {
            // With no set given, the query covers every permission the connected server version
            // supports, so the result depends on Repositories.ServerVersion.
            return base.EnumPermissions<CameraDevicePermissionInfo>(identity, CameraDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Enum permissions that an identity has for the requested permissionset
        /// </summary>
        /// <param name="identity">identity</param>
        /// <param name="permissions">Set of permissions that the returned values will be limitted to</param>
        /// <returns>Array of PermissionInfos</returns>
        public CameraDevicePermissionInfo[] EnumPermissions(string identity, CameraDevicePermissionSet permissions)
        {
            return base.EnumPermissions<CameraDevicePermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Get effective permissions an identity has
        /// </summary>
        /// <param name="identity">identity</param>
        /// <returns>Item that represent all the permissions that are granted</returns>
        public CameraDevicePermissionSet EffectivePermissions(string identity)
        {
            // This delegates to the two-argument overload, limited to the permissions supported by
            // the current server version.
            return EffectivePermissions(identity, CameraDevicePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Get effective permissions an identity has for a selected set of permissions
        /// </summary>
        /// <param name="identity">identity</param>
        /// <param name="permissions"> The permission set that the saved permissions will be limited to before returning them</param>
        /// <returns>Item that represent all the permissions that are granted</returns>
        public CameraDevicePermissionSet EffectivePermissions(string identity, CameraDevicePermissionSet permissions)
        {
            return base.EffectivePermissions(identity, permissions);
        }

        /// <summary>
        /// Allow provided permissions to the specified role.
        /// </summary>
        /// <param name="permissions">The permissions to set</param>
        /// <param name="role">Identity to apply permission to</param>
        public void Allow(CameraDevicePermissionSet permissions, Role role)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            // Roles are addressed as the role name under a fixed "[VideoOS]" prefix. For example,
            // a role named Operators becomes "[VideoOS]\Operators". The invariant culture keeps
            // the text the same on every machine.
            string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
            base.Allow(permissions, identity);
        }

        /// <summary>
        /// Allow provided permissions to the specified role or roles.
        /// Permissions to all listed roles will be set.
        /// </summary>
        /// <param name="permissions">The permissions to set</param>
        /// <param name="roles">Identity or identities to apply permission to</param>
        public void Allow(CameraDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
                throw new ArgumentNullException("roles");

            var identities = new List<string>();

            // Every element is checked before base.Allow is called, so one null role aborts the
            // whole call and no role receives the permissions. The identities keep the order of
            // the input array, and duplicates are not removed.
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
        public void Revoke(CameraDevicePermissionSet permissions, Role role)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            // The role is turned into the same "[VideoOS]\name" identity that Allow uses, so a
            // revoke matches a grant made through this class.
            string identity = string.Format(CultureInfo.InvariantCulture, @"[VideoOS]\{0}", role.Name);
            base.Revoke(permissions, identity);
        }

        /// <summary>
        /// Revoke permissions from the specified role or roles.
        /// Permissions from all listed roles will be revoked.
        /// </summary>
        /// <param name="permissions">The permissions to revoke</param>
        /// <param name="roles">Identity or identities to remove permission from</param>
        public void Revoke(CameraDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
                throw new ArgumentNullException("roles");

            var identities = new List<string>();

            // All roles are validated before base.Revoke runs, so a null element leaves every
            // role's permissions unchanged.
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
    /// Collection containing CameraDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class CameraDeviceCollection : VmoObjectGuidBasedCollection<CameraDevice>
    {
        /// <summary>
        /// The load method's Invoke is passed as the base load delegate, so the collection calls
        /// back into its owner when it loads.
        /// </summary>
        internal CameraDeviceCollection(VmoCollection<CameraDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing Device objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class DeviceCollection : VmoObjectGuidBasedCollection<Device>
    {
        /// <summary>
        /// Loading is deferred through the owner's load method. isInitialized is passed through to
        /// the base collection.
        /// </summary>
        internal DeviceCollection(VmoCollection<Device>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing InputDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class InputDeviceCollection : VmoObjectGuidBasedCollection<InputDevice>
    {
        internal InputDeviceCollection(VmoCollection<InputDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing MetadataDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class MetadataDeviceCollection : VmoObjectGuidBasedCollection<MetadataDevice>
    {
        internal MetadataDeviceCollection(VmoCollection<MetadataDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing MicrophoneDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class MicrophoneDeviceCollection : VmoObjectGuidBasedCollection<MicrophoneDevice>
    {
        internal MicrophoneDeviceCollection(VmoCollection<MicrophoneDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing OutputDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class OutputDeviceCollection : VmoObjectGuidBasedCollection<OutputDevice>
    {
        internal OutputDeviceCollection(VmoCollection<OutputDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }

    /// <summary>
    /// Collection containing SpeakerDevice objects, accesible during
    /// login using FQID.GetChildren()
    /// </summary>
    public class SpeakerDeviceCollection : VmoObjectGuidBasedCollection<SpeakerDevice>
    {
        internal SpeakerDeviceCollection(VmoCollection<SpeakerDevice>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }
}
