/*
 * Wraps one view-group permission data row and exposes its columns as properties. The role and
 * attribute getters turn the stored IDs into objects through the SecurityManager's collections.
 * The setters write only the given object's ID back into the row.
 */
using System;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// Represents the membership of a SecurityGroup for a UserProfile
	/// </summary>
	public class SecurityPermissionViewGroup
	{
		private SecurityDataSet.SecurityPermissionsViewGroupRow _datarow;
		private SecurityManager _manager;	

		public SecurityPermissionViewGroup(SecurityManager manager, SecurityDataSet.SecurityPermissionsViewGroupRow row)
		{
			_manager = manager;
			_datarow = row;
		}

		/// <summary>ID of the associated View Group.</summary>
		public string IDViewGroup
		{
			get { return _datarow.IDViewGroup; }
			set { _datarow.IDViewGroup = value; }
		}

		/// <summary>Gets the role.</summary>
		public SecurityRole Role
		{
            // The role ID is held as a string and parsed into a Guid, so a malformed value throws
            // FormatException.
            get { return _manager.SecurityRoles[new Guid(_datarow.IDRole)]; }
			set { _datarow.IDRole = value.IDRole.ToString(); }
		}

		public string Value
		{
			get { return _datarow.Value; }
			set { _datarow.Value = value; }
		}

		public SecurityAttribute SecurityAttribute
		{
			get { return _manager.SecurityAttributes[_datarow.SecurityAttributeID]; }
			set { _datarow.SecurityAttributeID = value.ID; }
		}
	}
}
