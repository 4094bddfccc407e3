/*
 * Wraps one enterprise server permission row, exposing its server ID, attribute and value as live
 * properties over the row held in the security data set.
 */
using VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters;

namespace VideoOS.Common.Integration.Security
{
	public class SecurityPermissionEnterpriseServer
	{
		private SecurityManager _securityManager;
		private SecurityDataSet.SecurityPermissionsEnterpriseServerRow _datarow;

		public SecurityPermissionEnterpriseServer(SecurityManager securityManager, SecurityDataSet.SecurityPermissionsEnterpriseServerRow row)
		{
			_securityManager = securityManager;
			_datarow = row;
		}

		public string IDEnterpriseServer
		{
			get { return _datarow.IDEnterpriseServer; }
			set { _datarow.IDEnterpriseServer = value; }
		}
		/// <summary>
		/// Only the attribute ID is stored; reading resolves it again through the security
		/// manager's attribute list, and setting null throws NullReferenceException on value.ID.
		/// </summary>
		public SecurityAttribute SecurityAttribute
		{
			get { return _securityManager.SecurityAttributes[_datarow.SecurityAttributeID]; }
			set { _datarow.SecurityAttributeID = value.ID; }
		}
		public string Value
		{
			get { return _datarow.Value; }
			set { _datarow.Value = value; }
		}
	}
}
