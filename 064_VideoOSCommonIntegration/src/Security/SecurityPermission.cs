/*
 * Wraps one permissions row and reads its role, time profile and attribute columns, resolving the
 * attribute through the manager's attribute collection.
 */
using System;

namespace VideoOS.Common.Integration.Security
{
    public class SecurityPermission
    {
        private SecurityDataSet.SecurityPermissionsRow _datarow;

        public SecurityPermission(SecurityDataSet.SecurityPermissionsRow row)
        {
            _datarow = row;
        }

        /// <summary>
        /// A permission of the security manager's roles, which resolves its attribute through the manager.
        /// </summary>
        public SecurityPermission(SecurityManager manager, SecurityDataSet.SecurityPermissionsRow row)
            : this(row)
        {
            _manager = manager;
        }

        private readonly SecurityManager _manager;

        public SecurityAttribute SecurityAttribute
        {
            // Needs the manager from the two-argument constructor; when built from the row alone,
            // _manager is null and this getter throws NullReferenceException. The setter stores
            // the attribute's trimmed ID.
            get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
            set { _datarow.SecurityAttributeID = value.ID; }
        }

        /// <summary>
        /// Parsed from the row's text on each call; a value that is not a GUID throws
        /// FormatException.
        /// </summary>
        public Guid RoleId => new Guid(_datarow.IDRole);

        public string TimeProfileId
        {
            get
            {
                string s = null;
                if (!_datarow.IsIDTimeProfileNull())
                {
                    s = _datarow.IDTimeProfile;
                }

                return s;
            }
        }

        public bool IsDefaultTimeProfile => _datarow.IsDefaultTimeProfile;

        public string SecurityAttributeId => _datarow.SecurityAttributeID;
    }
}
