using VideoOS.Shared.ActiveDirectory.DataSet;
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Summary description for SecurityPermissionsDevice.
    /// </summary>
    public class SecurityPermissionsDevice : ICollection
    {
        private Role _role;
        private SecurityManager _manager;
        private SecurityDataset.SecurityPermissionsDeviceDataTable _table;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityPermissionsDevice"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="role">The role.</param>
        public SecurityPermissionsDevice(SecurityManager manager, Role role)
        {
            _manager = manager;
            _role = role;
            _table = _manager.Dataset.SecurityPermissionsDevice;
        }

        /// <summary>
        /// Builds the array.
        /// </summary>
        /// <returns></returns>
        protected ArrayList BuildArray()
        {
            ArrayList arrayList = new ArrayList();
            DataView view = new DataView(_table);
            // Matched on the role's ID text, the same text used when rows are added.
            view.RowFilter = "IDRole='" + _role.IDRole + "'";
            foreach (DataRowView viewrow in view)
            {
                SecurityDataset.SecurityPermissionsDeviceRow row = (SecurityDataset.SecurityPermissionsDeviceRow)viewrow.Row;
                arrayList.Add(new SecurityPermissionDevice(_manager, row));
            }
            return arrayList;
        }


        #region ICollection Members

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            BuildArray().CopyTo(array, arrayIndex);
        }

        bool ICollection.IsSynchronized
        {
            get { return BuildArray().IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return BuildArray().SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return BuildArray().GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                ArrayList arrayList = BuildArray();
                return arrayList.Count;
            }
        }

        /// <summary>
        /// Adds the specified attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="DeviceID">The device ID.</param>
        public void Add(SecurityAttribute attribute, System.Guid DeviceID)
        {
            // The key is attribute, role and device, so one pair holds at most one row.
            SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,
                                                                                                                _role.IDRole.ToString(),
                                                                                                                DeviceID.ToString());

            if (row == null)
            {
                // New rows store an empty value, which GetDeviceAttributeValue reads as the
                // attribute's default value for attributes that have an object.
                _table.AddSecurityPermissionsDeviceRow(attribute.ID, _role.IDRole.ToString(), DeviceID.ToString(), "");
            }
        }

        /// <summary>
        /// Determines whether the specified attribute contains.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="DeviceID">The device ID.</param>
        /// <returns></returns>
        public bool Contains(SecurityAttribute attribute, System.Guid DeviceID)
        {
            return (null != _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID, _role.IDRole.ToString(), DeviceID.ToString()));
        }

        /// <summary>
        /// Removes the specified attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="DeviceID">The device ID.</param>
        public void Remove(SecurityAttribute attribute, System.Guid DeviceID)
        {
            SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,
                                                                                                                _role.IDRole.ToString(),
                                                                                                                DeviceID.ToString());

            if (row != null)
            {
                row.Delete();
            }
        }

        /// <summary>
        /// Security the attributes from device ID.
        /// </summary>
        /// <param name="DeviceID">The device ID.</param>
        /// <returns></returns>
        public ArrayList SecurityAttributesFromDeviceID(System.Guid DeviceID)
        {
            ArrayList list = new ArrayList();

            foreach (SecurityPermissionDevice perm in BuildArray())
            {
                // Compared as GUID text, which depends on the default lower-case GUID format.
                if (perm.DeviceID == DeviceID.ToString())
                {
                    list.Add(perm);
                }
            }

            return list;
        }

        /// <summary>
        /// Devices the I ds from security attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns></returns>
        public ArrayList DeviceIDsFromSecurityAttribute(SecurityAttribute attribute)
        {
            ArrayList list = new ArrayList();

            foreach (SecurityPermissionDevice perm in BuildArray())
            {
                if (attribute.ID == perm.SecurityAttribute.ID)
                {
                    list.Add(perm);
                }
            }

            return list;
        }

        /// <summary>
        /// Gets the device attribute value.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="DeviceID">The device ID.</param>
        /// <returns></returns>
        public object GetDeviceAttributeValue(SecurityAttribute attribute, System.Guid DeviceID)
        {
            SecurityDataset.SecurityPermissionsDeviceRow row = _table.FindBySecurityAttributeIDIDRoleIDDevice(attribute.ID,
                                                                                                                _role.IDRole.ToString(),
                                                                                                                DeviceID.ToString());

            // if there's no object, this is deprecated but support for legacy security clients.
            if (!attribute.HasObject)
            {
                return (row != null);
            }

            if (row == null)
            {
                return attribute.Definition.GetDefaultAttributeValue();
            }

            SecurityPermissionDevice permission = new SecurityPermissionDevice(_manager, row);

            if (String.IsNullOrEmpty(permission.Value))
            {
                return attribute.Definition.GetDefaultAttributeValue();
            }

            // Throws FormatException if the stored value is not an integer.
            return Int32.Parse(permission.Value);
        }

        /// <summary>
        /// Clears the by device.
        /// </summary>
        /// <param name="DeviceID">The device ID.</param>
        public void ClearByDevice(System.Guid DeviceID)
        {
            // BuildArray returns a separate list, so deleting rows inside the loop does not
            // disturb it.
            foreach (SecurityPermissionDevice perm in BuildArray())
            {
                if (perm.DeviceID == DeviceID.ToString())
                {
                    this.Remove(perm.SecurityAttribute, new System.Guid(perm.DeviceID));
                }
            }
        }

        /// <summary>
        /// Removes for security attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public void ClearBySecurityAttribute(SecurityAttribute attribute)
        {
            foreach (SecurityPermissionDevice perm in BuildArray())
            {
                if (perm.SecurityAttribute.ID == attribute.ID)
                {
                    this.Remove(perm.SecurityAttribute, new System.Guid(perm.DeviceID));
                }
            }
        }

        /// <summary>
        /// Removes all device permissions for this role.
        /// </summary>
        public void Clear()
        {
            foreach (SecurityPermissionDevice perm in BuildArray())
            {
                this.Remove(perm.SecurityAttribute, new System.Guid(perm.DeviceID));
            }
        }
    }
}
