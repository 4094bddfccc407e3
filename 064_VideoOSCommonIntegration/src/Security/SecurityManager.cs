using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Security
{
    using Identity = VideoOS.Management.Common.Identity;

    //<summary>
    // Wrapper for a WeakReference that is used by the SecurityManager.DataChanged event to avoid memory leaks.
    //</summary>
    class WeakReferenceDataSetEventHandler : WeakReference
    {
        SecurityDataSet securityDataSet;

        public WeakReferenceDataSetEventHandler(SecurityManager weakTarget, SecurityDataSet securityDataSet)
            : base(weakTarget)
        {
            this.securityDataSet = securityDataSet;
        }

        public void CallSecurityManagerOnDataChanged(object sender, DataRowChangeEventArgs e)
        {
            SecurityManager securityManager = (SecurityManager)this.Target;
            if (securityManager != null)
            {
                securityManager.OnDataChanged(sender, e);
            }
            else
            {
                UnregisterEventHandler(); //SecurityManager has apperently gone out of scope and it is therefore safe to remove the handler
            }
        }

        public void UnregisterEventHandler()
        {
            if (securityDataSet != null)
            {
                securityDataSet.DataChanged -= new EventHandler<DataRowChangeEventArgs>(CallSecurityManagerOnDataChanged);
            }
        }
    }

    /// <summary>
    /// Lets you define and/or evaluate the actual rights that your user(s) has to perform MeltaLio relevant actions.
    /// </summary>
    public class SecurityManager : IDisposable
    {
        private ILegacySecurityAttributeMapper _legacySecurityAttributeMapper;

        /// <summary>
        /// Result of a permission check.
        /// </summary>
        public enum DevicePermissionResult
        {
            /// <summary>
            /// Allow.
            /// </summary>
            Allow,

            /// <summary>
            /// Deny.
            /// </summary>
            Deny,

            /// <summary>
            /// Deny because of time restriction
            /// </summary>
            DenyTimeRestricted,

            // Values the recording server (221) uses; appended so that the numbers above stay.

            /// <summary>
            /// Deny because the user's role was deleted: the session ends.
            /// </summary>
            RoleDeleted
        }

        /// <summary>
        /// Guid of the Administrator Role.
        /// </summary>
        public static Guid AdministratorRoleId = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        private SecurityAttributes _securityAttributes;

        /// <summary>
        /// These caches are filled only by the constructor when cachePermissions is true. Otherwise
        /// they stay null, and later dataset changes are not copied into them.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, Dictionary<string, SecurityPermissionDevice>>> _roleDevicePermissions = null;
        private Dictionary<Guid, Dictionary<string, SecurityPermission>> _roleApplicationPermissions = null;
        private Dictionary<Guid, string> _roleDefaultTimeProfile = null;
        private Dictionary<Guid, bool> _roleShowAsAnonymousPtzUser = null;
        private Dictionary<string, List<SecurityGroupAccessEntry>> _roleGroupAccessEntries = null;

        WeakReferenceDataSetEventHandler weakReferenceDataSetEventHandler;

        /// <summary>
        /// The securitydataset that will define the actual set of permissions.
        /// </summary>
        protected SecurityDataSet SecurityDataSet { get; private set; }

        /// <summary>
        /// The security dataset that the roles, identities and permissions collections read and edit.
        /// </summary>
        public SecurityDataSet Dataset
        {
            get { return SecurityDataSet; }
        }

        private SecurityIdentities _securityIdentities;

        /// <summary>
        /// All identities of the security configuration, by SID.
        /// </summary>
        public SecurityIdentities SecurityIdentities
        {
            get { return _securityIdentities ?? (_securityIdentities = new SecurityIdentities(this)); }
        }

        private SecurityRoles _securityRoles;

        /// <summary>
        /// All enabled roles of the security configuration, by id.
        /// </summary>
        public SecurityRoles SecurityRoles
        {
            get { return _securityRoles ?? (_securityRoles = new SecurityRoles(this)); }
        }

        /// <summary>
        /// The built-in administrators role, or null when the configuration has none.
        /// </summary>
        public SecurityRole AdministratorRole
        {
            get { return SecurityRoles[AdministratorRoleId]; }
        }

        /// <summary>
        /// Occurs when the dataset changes.
        /// </summary>
        event EventHandler<DataRowChangeEventArgs> _dataChanged;
        /// <summary>
        /// The dataset handler is attached only when the first subscriber arrives and detached when
        /// the last one leaves. The dataset then holds no reference back while nobody listens.
        /// </summary>
        public event EventHandler<DataRowChangeEventArgs> DataChanged
        {
            add
            {
                lock (_dataChangedEventLock)
                {
                    if(_dataChanged == null)
                    {
                        // The dataset reaches this manager only through the weak reference, so the
                        // subscription alone does not keep the manager alive.
                        SecurityDataSet.DataChanged += new EventHandler<DataRowChangeEventArgs>(weakReferenceDataSetEventHandler.CallSecurityManagerOnDataChanged);
                    }
                    _dataChanged += value;
                }
            }
            remove
            {
                lock(_dataChangedEventLock)
                {
                    // An early return when nothing is subscribed keeps the dataset handler from
                    // being detached a second time.
                    if(_dataChanged == null)
                    {
                        return;
                    }
                    _dataChanged -= value;
                    if(_dataChanged == null)
                    {
                        // A new delegate built from the same target and method compares equal, so
                        // this removes the handler added above.
                        SecurityDataSet.DataChanged -= new EventHandler<DataRowChangeEventArgs>(weakReferenceDataSetEventHandler.CallSecurityManagerOnDataChanged);
                    }
                }
            }
        }

        private object _dataChangedEventLock = new object();


        /// <summary>
        /// This is used to raise the DataChanged event. Use this if you want to force an update.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDataChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // A rollback is taken to restore the saved state and clears IsDirty. Every other row
            // action sets it.
            IsDirty = !(e.Action == DataRowAction.Rollback);

            EventHandler<DataRowChangeEventArgs> handler;
            // The handler is copied under the lock and invoked outside it. Subscribers may then
            // add or remove handlers from within the callback without waiting on the lock.
            lock (_dataChangedEventLock)
            {
                handler = _dataChanged;
            }

            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Occurs when the dataset has been saved in a transaction.
        /// </summary>
        public event EventHandler<EventArgs> DataSaved;

        /// <summary>
        /// Raises the DataSaved event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDataSaved(object sender, EventArgs e)
        {
          // IsDirty is cleared before DataSaved is raised, so handlers already see the saved
          // state.
          IsDirty = false;

            if (DataSaved != null)
                DataSaved(sender, e);
        }

        /// <summary>
        /// Returns true if the dataset has any pending changes.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// The current RoleId.
        /// </summary>
        public Guid RoleId { get; private set; }

        /// <summary>
        /// SecurityManager constructor.
        /// </summary>
        /// <param name="securityDataSet">The securitydataset that will define the actual set of permissions.</param>
        /// <param name="roleId">The guid of the role you want this security manager to be responsible for.
        /// You can retreive the guid from the VideoOS.Management.Role.Path as a string</param>
        public SecurityManager(SecurityDataSet securityDataSet, Guid roleId)
            : this(securityDataSet, false, LegacySecurityAttributeMapper.Instance)
        {
            RoleId = roleId;
        }

        /// <summary>
        /// SecurityManager constructor.
        /// </summary>
        /// <param name="securityDataSet">The securitydataset that will define the actual set of permissions.</param>
        /// <param name="cachePermissions">Indicates if this instance of SecurityManager should cache the permission definitions (fast but could require more memory)</param>
        public SecurityManager(SecurityDataSet securityDataSet, bool cachePermissions)
            : this(securityDataSet, cachePermissions, LegacySecurityAttributeMapper.Instance)
        {}

        internal SecurityManager(SecurityDataSet securityDataSet, bool cachePermissions, ILegacySecurityAttributeMapper legacySecurityAttributeMapper)
        {
            if (securityDataSet == null)
            {
                throw new ArgumentNullException("securityDataSet");
            }

            if (legacySecurityAttributeMapper == null)
            {
                throw new ArgumentNullException("legacySecurityAttributeMapper");
            }

            weakReferenceDataSetEventHandler = new WeakReferenceDataSetEventHandler(this, securityDataSet);
            _legacySecurityAttributeMapper = legacySecurityAttributeMapper;
            SecurityDataSet = securityDataSet;
            _securityAttributes = new SecurityAttributes(this);

            if (cachePermissions)
            {

                //Build the timeprofiles cache
                _roleDefaultTimeProfile = new Dictionary<Guid, string>();
                foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow row in securityDataSet.TimeProfileDefaultRoleRelation)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key, so each role may
                    // have only one default time profile row. new Guid throws FormatException if
                    // IDRole is not a GUID string.
                    _roleDefaultTimeProfile.Add(new Guid(row.IDRole), row.IDTimeProfile);
                }

                //build the ptz reserve as anonymous cache
                _roleShowAsAnonymousPtzUser = new Dictionary<Guid, bool>();
                foreach (SecurityDataSet.SecurityRolesRow row in securityDataSet.SecurityRoles)
                {
                    _roleShowAsAnonymousPtzUser.Add(new Guid(row.IDRole), row.PtzReservedAsAnonymous);
                }

                //Build the application cache
                _roleApplicationPermissions = new Dictionary<Guid, Dictionary<string, SecurityPermission>>();
                foreach (SecurityDataSet.SecurityPermissionsRow row in securityDataSet.SecurityPermissions)
                {
                    SecurityPermission sp = new SecurityPermission(row);
                    if (!_roleApplicationPermissions.ContainsKey(sp.RoleId))
                    {
                        _roleApplicationPermissions.Add(sp.RoleId, new Dictionary<string, SecurityPermission>());
                    }
                    // A role may hold each attribute only once. A second row for the same role and
                    // attribute makes construction throw.
                    _roleApplicationPermissions[sp.RoleId].Add(sp.SecurityAttributeId, sp);
                }

                //Build the device cache
                _roleDevicePermissions = new Dictionary<Guid, Dictionary<Guid, Dictionary<string, SecurityPermissionDevice>>>();
                foreach(SecurityDataSet.SecurityPermissionsDeviceRow row in securityDataSet.SecurityPermissionsDevice)
                {
                    SecurityPermissionDevice sp = new SecurityPermissionDevice(row);
                    if (!_roleDevicePermissions.ContainsKey(sp.RoleId))
                    {
                        _roleDevicePermissions.Add(sp.RoleId, new Dictionary<Guid, Dictionary<string, SecurityPermissionDevice>>());
                    }
                    if (!(_roleDevicePermissions[sp.RoleId]).ContainsKey(sp.DeviceId))
                    {
                        _roleDevicePermissions[sp.RoleId].Add(sp.DeviceId, new Dictionary<string, SecurityPermissionDevice>());
                    }
                    // The cache is keyed by role, then device, then attribute. A duplicate of the
                    // same triple makes construction throw.
                    _roleDevicePermissions[sp.RoleId][sp.DeviceId].Add(sp.SecurityAttributeId, sp);
                }

                // build group permission cache
                _roleGroupAccessEntries = new Dictionary<string, List<SecurityGroupAccessEntry>>(StringComparer.OrdinalIgnoreCase);
                foreach (SecurityDataSet.SecurityGroupAccessEntryRow row in securityDataSet.SecurityGroupAccessEntry)
                {
                    var ae = new SecurityGroupAccessEntry(row);

                    List<SecurityGroupAccessEntry> accessEntryList;
                    if (!_roleGroupAccessEntries.TryGetValue(ae.UserSid, out accessEntryList))
                    {
                        accessEntryList = new List<SecurityGroupAccessEntry>();
                        _roleGroupAccessEntries.Add(ae.UserSid, accessEntryList);
                    }

                    accessEntryList.Add(ae);
                }
            }
        }

		/// <summary>
		/// Get reference to the dataset
		/// </summary>
		public SecurityDataSet DataSet { get { return SecurityDataSet; } }

        /// <summary>
        /// Returns true only when a group access entry decides the case, with isAllowed holding the
        /// decision. It returns false, leaving callers to fall back, when the attribute has no
        /// legacy mapping or no entry matches. Only entries whose ObjectId is exactly "/" count, so
        /// entries scoped to a narrower object never decide here.
        /// </summary>
        private bool HasGroupPermission(Guid[] memberOfRoles, string attributeName, out bool isAllowed)
        {
            var legacyInfo = _legacySecurityAttributeMapper.GetSecurityActionInformation(attributeName);
            if (legacyInfo != null)
            {
                // All roles are scanned for a deny before any are scanned for an allow, so a deny
                // in any role wins no matter where that role sits in memberOfRoles. Merging the
                // two loops would let an earlier role's allow hide a later role's deny.
                foreach (Guid itemValue in memberOfRoles)
                {
                    List<SecurityGroupAccessEntry> accessEntryList;
                    // Keys are looked up with Guid.ToString(), which is lowercase with hyphens.
                    // The cache is built with OrdinalIgnoreCase, so SIDs stored in upper case
                    // still match.
                    if (TryGetGroupAccessEntries(itemValue.ToString(), out accessEntryList))
                    {
                        var deny = accessEntryList.FirstOrDefault(
                                                             a => a.Deny
                                                             && a.NamespaceId == legacyInfo.NamespaceId
                                                             && string.Equals(a.ActionName, legacyInfo.SecurityAction, StringComparison.Ordinal)
                                                             && string.Equals(a.ObjectId, "/", StringComparison.Ordinal));

                        if (deny != null)
                        {
                            isAllowed = false;
                            return true;
                        }
                    }
                }

                foreach (Guid itemValue in memberOfRoles)
                {
                    List<SecurityGroupAccessEntry> accessEntryList;
                    if (TryGetGroupAccessEntries(itemValue.ToString(), out accessEntryList))
                    {
                        var allow = accessEntryList.FirstOrDefault(
                                                             a => !a.Deny
                                                             && a.NamespaceId == legacyInfo.NamespaceId
                                                             && string.Equals(a.ActionName, legacyInfo.SecurityAction, StringComparison.Ordinal)
                                                             && string.Equals(a.ObjectId, "/", StringComparison.Ordinal));

                        if (allow != null)
                        {
                            isAllowed = true;
                            return true;
                        }
                    }
                }
            }

            isAllowed = false;
            return false;
        }

        /// <summary>
        /// Test application level permissions for a user.
        /// </summary>
        /// <param name="identity">Identity of the user, given by wcf Authetication session param identity</param>
        /// <param name="attributeName">The name of the security in question.</param>
        /// <param name="time">The time for a allowed evaluation.</param>
        /// <param name="timeProfileEvaluator">ITimeProfileEvaluation instanse gotten from wcf Configuration Service</param>
        /// <returns>Return true if allowed.</returns>
        public bool HasApplicationPermission(Identity identity, string attributeName, System.DateTime time, ITimeProfileEvaluation timeProfileEvaluator)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }
            if(timeProfileEvaluator == null)
            {
                throw new ArgumentNullException("timeProfileEvaluator");
            }
            
            Guid[] memberOfRoles = identity.MemberOfRoles;
            return HasApplicationPermissionInternal(memberOfRoles, attributeName, time, timeProfileEvaluator);
        }

        /// <summary>
        /// Test application level permissions for a user.
        /// </summary>
        /// <param name="memberOfRoles">Memberof roles of the user</param>
        /// <param name="attributeName">The name of the security in question.</param>
        /// <param name="time">The time for a allowed evaluation.</param>
        /// <param name="timeProfileEvaluator">ITimeProfileEvaluation instanse gotten from wcf Configuration Service</param>
        /// <returns>Return true if allowed.</returns>
        internal bool HasApplicationPermissionInternal(Guid[] memberOfRoles, string attributeName, System.DateTime time, ITimeProfileEvaluation timeProfileEvaluator)
        {
            // Membership in the Administrator role allows everything before any group entry or
            // time profile is examined.
            if(memberOfRoles.Any(id => id == AdministratorRoleId))
            {
                return true;
            }

            bool isAllowed;
            // Group access entries take precedence over role permissions whenever they reach a
            // decision, including a deny.
            if (HasGroupPermission(memberOfRoles, attributeName, out isAllowed))
            {
                return isAllowed;
            }

            HashSet<string> timeProfileToCheck = new HashSet<string>();
            foreach (Guid role in memberOfRoles)
            {
                SecurityPermission securityPermission = null;
                Dictionary<string, SecurityPermission> applicationPermissionForRole;
                if (_roleApplicationPermissions == null)
                {
                    securityPermission = FindSecurityPermission(role, attributeName);
                }
                else if (_roleApplicationPermissions.TryGetValue(role, out applicationPermissionForRole))
                {
                    applicationPermissionForRole.TryGetValue(attributeName, out securityPermission);
                }
                if (securityPermission != null)
                {
                    string timeProfileId = null;
                    // The role's default profile is looked up from the cache. A role with no
                    // default leaves timeProfileId null, which counts as always allowed below.
                    if (securityPermission.IsDefaultTimeProfile)
                    {
                        timeProfileId = FindDefaultTimeProfile(role);
                    }
                    else
                    {
                        timeProfileId = securityPermission.TimeProfileId;
                    }

                    // An empty profile for any role allows at once, even if other roles carry
                    // restricted profiles.
                    if (string.IsNullOrEmpty(timeProfileId))
                    {
                        // Always true
                        return true;
                    }

                    timeProfileToCheck.Add(timeProfileId);
                    continue;
                }
            }

            // Access is granted when any collected profile is active at the given time. If no role
            // had the attribute, the set is empty and the result is false.
            foreach (var timeProfileId in timeProfileToCheck)
            {
                if (timeProfileEvaluator.EvaluateTimeProfile(new Guid(timeProfileId), time))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Test device level permissions for an identity (user and groups).
        /// </summary>
        /// <param name="identity">Identity of the user, given by wcf Authetication session param identity</param>
        /// <param name="attributeName">The name of the security attribute in question.</param>
        /// <param name="deviceId">The id of the device in question, in String(GUID) representation.</param>
        /// <param name="dataTime">The data collection time e.g. when a video frame was collected. Used for playback bac restriction checking</param>
        /// <param name="currentTime">Current time</param>
        /// <param name="timeProfileEvaluator">ITimeProfileEvaluation instanse gotten from wcf Configuration Service</param>
        /// <returns></returns>
        public DevicePermissionResult HasDevicePermission(Identity identity, string attributeName, Guid deviceId, DateTime dataTime, DateTime currentTime, ITimeProfileEvaluation timeProfileEvaluator)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }
            Guid[] memberOfRoles = identity.MemberOfRoles;

            return HasDevicePermissionInternal(memberOfRoles, attributeName, deviceId, dataTime, currentTime, timeProfileEvaluator);
        }

        /// <summary>
        /// Test device level permissions for a user.
        /// </summary>
        /// <param name="memberOfRoles">Memberof roles of the user</param>
        /// <param name="attributeName">The name of the security attribute in question.</param>
        /// <param name="deviceId">The id of the device in question, in String(GUID) representation.</param>
        /// <param name="dataTime">The data collection time e.g. when a video frame was collected. Used for playback bac restriction checking</param>
        /// <param name="currentTime">Current time</param>
        /// <param name="timeProfileEvaluator">ITimeProfileEvaluation instanse gotten from wcf Configuration Service</param>
        /// <returns></returns>
        internal DevicePermissionResult HasDevicePermissionInternal(Guid[] memberOfRoles, string attributeName, Guid deviceId, DateTime dataTime, DateTime currentTime, ITimeProfileEvaluation timeProfileEvaluator)
        {
            // Deny means no role had a matching device permission. Once any role matches with a
            // time check, this becomes DenyTimeRestricted and stays so even if later roles have no
            // entry. The caller then learns that access exists but not at this time.
            DevicePermissionResult ret = DevicePermissionResult.Deny;

            if (memberOfRoles.Any(id => id == AdministratorRoleId))
            {
                return DevicePermissionResult.Allow;
            }
            bool isAllowed;
            // A decision from group access entries overrides every per-device permission, and
            // neither the look-back limit nor time profiles are applied to it.
            if (HasGroupPermission(memberOfRoles, attributeName, out isAllowed))
            {
                if (isAllowed)
                {
                    return DevicePermissionResult.Allow;
                }
                return DevicePermissionResult.Deny;
            }

            // With no evaluator, any matching role entry allows at once, and neither TimeBackward
            // nor any time profile is checked.
            bool checkTimeProfile = timeProfileEvaluator != null;
            HashSet<string> timeProfileToCheck = new HashSet<string>();
            foreach (Guid role in memberOfRoles)
            {
                SecurityPermissionDevice itemDevice = FindCachedSecurityPermissionDevice(attributeName, deviceId, role);
                if(itemDevice != null)
                {
                    //Direct hit on permission
                    if(!checkTimeProfile)
                    {
                        //No time to check, simple allow
                        return DevicePermissionResult.Allow;
                    }

                    //Check time restriction
                    ret = DevicePermissionResult.DenyTimeRestricted;
                    // TimeBackward is in minutes and 0 means no limit. For example, with
                    // TimeBackward 60 and currentTime 12:00, dataTime must be 11:00 or later, so a
                    // frame from 10:59 is refused for this role.
                    if (itemDevice.TimeBackward == 0 || dataTime >= currentTime.AddMinutes(-itemDevice.TimeBackward))
                    {
                        //Time restriction OK                        
                        string timeProfileId = null;
                        if (itemDevice.IsDefaultTimeProfile)
                        {
                            timeProfileId = FindDefaultTimeProfile(role);
                        }
                        else
                        {
                            timeProfileId = itemDevice.TimeProfileId;
                        }

                        if (string.IsNullOrEmpty(timeProfileId))
                        {
                            //empty time profile is interpreted like "always true"
                            return DevicePermissionResult.Allow;
                        }

                        // Profile ids go into a set so that a profile shared by several roles is
                        // evaluated only once. An empty or missing id has already allowed above,
                        // so the set holds only real profile ids.
                        timeProfileToCheck.Add(timeProfileId);
                    }
                    continue;
                }
            }

            foreach(var timeProfileId in timeProfileToCheck)
            {
                // Profiles are evaluated at dataTime, the moment the data was collected, not at
                // currentTime. new Guid throws FormatException if a stored id is not a GUID
                // string.
                if (timeProfileEvaluator.EvaluateTimeProfile(new Guid(timeProfileId), dataTime))
                {
                    return DevicePermissionResult.Allow;
                }
            }

            return ret;
        }

        /// <summary>
        /// Test device level permissions for a identity.
        /// </summary>
        /// <param name="identity">Identity of the user, given by wcf Authetication session param identity</param>
        /// <param name="attributeName">The name of the security attribute in question.</param>
        /// <returns></returns>
        public DevicePermissionResult HasGroupPermission(Identity identity, string attributeName)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }
            Guid[] memberOfRoles = identity.MemberOfRoles;

            return HasGroupPermissionInternal(memberOfRoles, attributeName);
        }

        /// <summary>
        /// Test device level permissions for a user.
        /// </summary>
        /// <param name="memberOfRoles">Memberof roles of the user</param>
        /// <param name="attributeName">The name of the security attribute in question.</param>
        /// <returns></returns>
        internal DevicePermissionResult HasGroupPermissionInternal(Guid[] memberOfRoles, string attributeName)
        {

            if (memberOfRoles.Any(id => id == AdministratorRoleId))
            {
                return DevicePermissionResult.Allow;
            }
            bool isAllowed;
            if (HasGroupPermission(memberOfRoles, attributeName, out isAllowed))
            {
                if (isAllowed)
                {
                    return DevicePermissionResult.Allow;
                }
                return DevicePermissionResult.Deny;
            }

            // Fall through means deny
            return DevicePermissionResult.Deny;
        }

        /// <summary>
        /// Returns an object that represents a value between 0 and 100 of the actual security attribute value for archives and archivestorage.
        /// </summary>
        /// <param name="identity">The Identity of this session's user.</param>
        /// <param name="attributeName">The name of the security attribute in question.</param>
        /// <param name="deviceId">The id of the device in question, in String(GUID) representation.</param>
        /// <returns></returns>
        public object GetDeviceAttributeValue(Identity identity, string attributeName, Guid deviceId)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }

            SecurityAttribute sa = _securityAttributes[attributeName];

            Object value = null;

            // The result is the largest value across all roles. A role without an explicit entry
            // contributes the attribute's default. For example, roles giving 30 and the default 70
            // yield 70. The result is null only when no role supplies a value, as with an empty
            // MemberOfRoles.
            foreach (Guid itemValue in identity.MemberOfRoles)
            {
                SecurityPermissionDevice itemDevice = null;
                object attributeValue;

                // A non-null administrator value ends the search at once, even if another role has
                // a higher value. A null administrator value lets the role be treated like any
                // other.
                if (itemValue == AdministratorRoleId)
                {
                    object adminValue = sa.Definition.GetAdministratorAttributeValue();
                    if (adminValue != null)
                    {
                        return adminValue;
                    }
                }

                itemDevice = FindCachedSecurityPermissionDevice(attributeName, deviceId, itemValue);

                attributeValue = null;

                // A row added without a value gives the default, as a missing row does.
                if (itemDevice != null && !string.IsNullOrEmpty(itemDevice.Value))
                {
                    // Stored values are parsed with the invariant culture, and a value that is not
                    // an integer makes int.Parse throw FormatException.
                    attributeValue = int.Parse(itemDevice.Value, CultureInfo.InvariantCulture);
                }
                else
                {
                    attributeValue = sa.Definition.GetDefaultAttributeValue();
                }

                if (attributeValue != null)
                {
                    if (value == null)
                    {
                        value = attributeValue;
                    }
                    else
                    {

                        // Values are compared as boxed ints, so both stored and default values
                        // must be int.
                        value = Math.Max((int)value, (int)attributeValue);
                    }
                }
            }
            return value;
        }

        private SecurityPermissionDevice FindCachedSecurityPermissionDevice(string attributeName, Guid deviceId, Guid roleId)
        {
            SecurityPermissionDevice itemDevice = null;

            Dictionary<Guid, Dictionary<string, SecurityPermissionDevice>> rolePermissionDevices;
            Dictionary<string, SecurityPermissionDevice> permissionDevices;
            // Returns null when the role, the device or the attribute has no entry.
            if (_roleDevicePermissions == null)
            {
                foreach (SecurityDataSet.SecurityPermissionsDeviceRow row in SecurityDataSet.SecurityPermissionsDevice)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    SecurityPermissionDevice sp = new SecurityPermissionDevice(row);
                    if (sp.RoleId == roleId && sp.DeviceId == deviceId && sp.SecurityAttributeId == attributeName)
                    {
                        return sp;
                    }
                }
                return null;
            }
            if (!_roleDevicePermissions.TryGetValue(roleId, out rolePermissionDevices)
                || !rolePermissionDevices.TryGetValue(deviceId, out permissionDevices))
            {
                return null;
            }
            permissionDevices.TryGetValue(attributeName, out itemDevice);

            return itemDevice;
        }

        private SecurityPermission FindSecurityPermission(Guid roleId, string attributeName)
        {
            foreach (SecurityDataSet.SecurityPermissionsRow row in SecurityDataSet.SecurityPermissions)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                SecurityPermission sp = new SecurityPermission(row);
                if (sp.RoleId == roleId && sp.SecurityAttributeId == attributeName)
                {
                    return sp;
                }
            }
            return null;
        }

        private string FindDefaultTimeProfile(Guid roleId)
        {
            string timeProfileId = null;
            if (_roleDefaultTimeProfile != null)
            {
                _roleDefaultTimeProfile.TryGetValue(roleId, out timeProfileId);
                return timeProfileId;
            }
            foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow row in SecurityDataSet.TimeProfileDefaultRoleRelation)
            {
                if (row.RowState != DataRowState.Deleted && new Guid(row.IDRole) == roleId)
                {
                    return row.IDTimeProfile;
                }
            }
            return null;
        }

        private bool TryGetGroupAccessEntries(string userSid, out List<SecurityGroupAccessEntry> accessEntryList)
        {
            if (_roleGroupAccessEntries != null)
            {
                return _roleGroupAccessEntries.TryGetValue(userSid, out accessEntryList);
            }
            accessEntryList = new List<SecurityGroupAccessEntry>();
            foreach (SecurityDataSet.SecurityGroupAccessEntryRow row in SecurityDataSet.SecurityGroupAccessEntry)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                var ae = new SecurityGroupAccessEntry(row);
                if (string.Equals(ae.UserSid, userSid, StringComparison.OrdinalIgnoreCase))
                {
                    accessEntryList.Add(ae);
                }
            }
            return accessEntryList.Count > 0;
        }

        /// <summary>
        /// Returns true if there are changes to the dataset.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return SecurityDataSet.HasChanges();
            }
        }

        /// <summary>
        /// Indicates that the user your are querying should be treated as a anonymous user in a visual representation?
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public bool IsAnonymousPtzUser(Identity identity)
        {
            if (identity == null)
            {
                return false;
            }
            foreach (Guid item in identity.MemberOfRoles)
            {
                // A role missing from the cache counts as not anonymous. One flagged role among
                // several is enough.
                if (_roleShowAsAnonymousPtzUser == null)
                {
                    foreach (SecurityDataSet.SecurityRolesRow row in SecurityDataSet.SecurityRoles)
                    {
                        if (row.RowState != DataRowState.Deleted && new Guid(row.IDRole) == item && row.PtzReservedAsAnonymous)
                        {
                            return true;
                        }
                    }
                    continue;
                }
                if (_roleShowAsAnonymousPtzUser.ContainsKey(item) && _roleShowAsAnonymousPtzUser[item])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// See the supported security attributes.
        /// </summary>
        public SecurityAttributes SecurityAttributes
        {
            get
            {
                return _securityAttributes;
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SecurityManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose securitymanager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Indicates that the security manager has been disposed or not.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Dispose the security manager. This removes its handler from the dataset's DataChanged event.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Called from the finalizer, disposing is false, and the dataset is left alone because
            // it may already have been finalized. Only an explicit Dispose detaches the handler.
            if (disposing)
            {
                if (weakReferenceDataSetEventHandler != null)
                {
                    weakReferenceDataSetEventHandler.UnregisterEventHandler();
                }
            }

            // Setting the flag here makes further calls to Dispose do nothing.
            disposed = true;
        }

        /// <summary>
        /// Defining the SecurityAttributeDataTable type
        /// </summary>
        public static readonly System.Type SecurityAttributesDataTable = typeof(SecurityDataSet.SecurityAttributesDataTable);

        /// <summary>
        /// Defining the SecurityPermissionsDataTable type
        /// </summary>
        public static readonly System.Type SecurityPermissionsDataTable = typeof(SecurityDataSet.SecurityPermissionsDataTable);

        /// <summary>
        /// Defining the SecurityPermissionDeviceTable type
        /// </summary>
        public static readonly System.Type SecurityPermissionsDeviceDataTable = typeof(SecurityDataSet.SecurityPermissionsDeviceDataTable);

        /// <summary>
        /// Defining the TimeProfileDefaultRoleRelation type
        /// </summary>
        public static readonly System.Type TimeProfileDefaultRoleRelationDataTable = typeof(SecurityDataSet.TimeProfileDefaultRoleRelationDataTable);

        /// <summary>
        /// Defining the SecurityRoles type
        /// </summary>
        public static readonly System.Type SecurityRolesDateTable = typeof(SecurityDataSet.SecurityRolesDataTable);

    }
}
