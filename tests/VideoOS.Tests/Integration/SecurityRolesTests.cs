using System;
using VideoOS.Common.Integration.Security;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class SecurityRolesTests
    {
        [Fact]
        public void RemovingARoleThroughAnIdentitysCollectionAlsoRemovesItFromTheManager()
        {
            var manager = new SecurityManager(new SecurityDataSet(), false);
            SecurityRole role = manager.SecurityRoles.Add("Operators", "", false);
            SecurityIdentity ann = manager.SecurityIdentities.Add("S-1-5-21-101", default, "Ann", "", "DOMAIN", "ann", "", false);
            ann.Members.Add(role);
            manager.Dataset.AcceptChanges();
            Guid roleId = role.IDRole;
            var annsRoles = new SecurityRoles(manager, ann);

            annsRoles.Remove(roleId);

            Assert.False(annsRoles.Contains(roleId));
            Assert.False(manager.SecurityRoles.Contains(roleId));
        }
    }
}
