/*
 * Wraps one device permissions row, exposing its device, role, value, time profile and time
 * backward columns, and resolves its attribute through the manager's attribute collection.
 */
using System;

namespace VideoOS.Common.Integration.Security
{
    public class SecurityPermissionDevice
    {
        private SecurityDataSet.SecurityPermissionsDeviceRow _datarow;

        public SecurityPermissionDevice(SecurityDataSet.SecurityPermissionsDeviceRow row)
        {
            _datarow = row;
        }

        /// <summary>
        /// A permission of the security manager's roles, which resolves its attribute through the manager.
        /// </summary>
        public SecurityPermissionDevice(SecurityManager manager, SecurityDataSet.SecurityPermissionsDeviceRow row)
            : this(row)
        {
            _manager = manager;
        }

        private readonly SecurityManager _manager;

        public SecurityAttribute SecurityAttribute
        {
            // Only works after the two-argument constructor; otherwise _manager is null and the
            // read throws NullReferenceException.
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }

        /// <summary>The device's id as the row holds it.</summary>
        public string DeviceID
        {
            get { return _datarow.IDDevice; }
            set { _datarow.IDDevice = value; }
        }

        /// <summary>
        /// Reads the same column as DeviceID but parses it into a Guid on each read, so a non-GUID
        /// value throws FormatException here while DeviceID returns it as text.
        /// </summary>
        public Guid DeviceId => new Guid(_datarow.IDDevice);

        public Guid RoleId => new Guid(_datarow.IDRole);

        public string Value => _datarow.Value;

        public string TimeProfileId
        {
            get
            {
                string s = null;
                // The null check comes first so that a database null in the time profile column
                // maps to a null string instead of reaching the typed accessor.
                if (!_datarow.IsIDTimeProfileNull())
                {
                    s = _datarow.IDTimeProfile;
                }

                return s;
            }
        }

        public int TimeBackward => _datarow.TimeBackward;

        public bool IsDefaultTimeProfile => _datarow.IsDefaultTimeProfile;

        public string SecurityAttributeId => _datarow.SecurityAttributeID;
    }
}
