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
