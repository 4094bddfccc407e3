using System;
using VideoOS.Common.Integration;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class SourceTypeTests
    {
        [Fact]
        public void RoleAndIdentityProviderEntriesKeepTheirOwnSourceType()
        {
            var role = new LogEntrySystem(LogEntryId.GenericRule, Guid.Empty, SourceType.Role, "Operators");
            var identityProvider = new LogEntrySystem(LogEntryId.GenericRule, Guid.Empty, SourceType.IdentityProvider, "Local");

            Assert.Equal("Role", role.SourceTypeValue);
            Assert.Equal("IdentityProvider", identityProvider.SourceTypeValue);
            Assert.Equal(SourceType.Role, LogEntry.GetSourceType(role.SourceTypeValue));
        }
    }
}
