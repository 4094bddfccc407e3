/*
 * Builds role-based permissions in an in-memory SecurityDataset through SecurityManager and checks
 * how they resolve. A user gains an application permission only through a group that is a member
 * of a role holding the attribute, so taking the user out of the group revokes the permission. A
 * device attribute added to a role without a value reads back as the defaultvalue from the
 * attribute's definition XML.
 */
using VideoOS.Shared.ActiveDirectory;
using VideoOS.Shared.ActiveDirectory.DataSet;
using Xunit;

namespace VideoOS.Tests.ActiveDirectory
{
	public class SecurityManagerTests
	{
		[Fact]
		public void UserIsAllowedThroughGroupInRoleAndOthersAreNot()
		{
			var manager = new SecurityManager(new SecurityDataset());
			string remoteViewer = BuiltInPermissions.ApplicationSecurity.RemoteViewerAccess;
			var attribute = manager.SecurityAttributes.Add(remoteViewer, "Remote viewer", "", "", "APPLICATION", false, 1, "<definition/>");
			var role = manager.Roles.Add("Operators", "", false);
			role.ApplicationSecurity.Add(attribute);
			// The group is the only link between the role and its users; no user is added to the
			// role directly.
			var group = manager.Groups.Add("S-1-5-21-100", "Operators", "DOMAIN/operators", "WinNT://DOMAIN/operators");
			role.GroupMemberships.Add(group);
			var member = manager.Users.Add("S-1-5-21-101", "Ann", "DOMAIN/ann", "WinNT://DOMAIN/ann");
			var outsider = manager.Users.Add("S-1-5-21-102", "Bob", "DOMAIN/bob", "WinNT://DOMAIN/bob");
			group.Users.Add(member);

			Assert.True(manager.IsAllowed(member, remoteViewer));
			Assert.False(manager.IsAllowed(outsider, remoteViewer));

			// The removal must take effect at once, without rebuilding the manager or the dataset.
			group.Users.Remove(member);
			Assert.False(manager.IsAllowed(member, remoteViewer));
		}

		[Fact]
		public void ADevicePermissionAddedWithoutAValueReadsAsTheAttributesDefault()
		{
			var manager = new SecurityManager(new SecurityDataset());
			// The 7 read back later comes from the data/defaultvalue element of this definition
			// XML.
			var attribute = manager.SecurityAttributes.Add("DEVICEPTZPRIORITY", "PTZ priority", "", "", "DEVICE", true, 1, "<definition><data><defaultvalue>7</defaultvalue></data></definition>");
			var role = manager.Roles.Add("Operators", "", false);
			var device = System.Guid.NewGuid();
			// The device attribute is added without a value.
			role.DeviceSecurity.Add(attribute, device);

			Assert.Equal(7, role.DeviceSecurity.GetDeviceAttributeValue(attribute, device));
		}
	}
}
