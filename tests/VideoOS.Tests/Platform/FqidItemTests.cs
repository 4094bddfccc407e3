/*
 * Checks FQID equality. Two FQIDs built from the same server, parent, object id, folder type and
 * kind are equal by Equals, by == and by hash code; one that differs only in object id is not.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;

namespace VideoOS.Tests.Platform
{
    public class FqidItemTests
    {
        [Fact]
        public void FqidsOfTheSameObjectCompareEqualAndOfAnotherDoNot()
        {
            Guid serverGuid = Guid.NewGuid();
            Guid objectId = Guid.NewGuid();
            // The same serverGuid is reused in every ServerId, so only the object id differs
            // between fqid and other.
            FQID fqid = new FQID(new ServerId("XPCO", "localhost", 80, serverGuid), Guid.Empty, objectId, FolderType.No, Kind.Camera);

            FQID same = new FQID(new ServerId("XPCO", "localhost", 80, serverGuid), Guid.Empty, objectId, FolderType.No, Kind.Camera);
            Assert.True(fqid.Equals(same));
            Assert.True(fqid == same);
            Assert.Equal(fqid.GetHashCode(), same.GetHashCode());

            FQID other = new FQID(new ServerId("XPCO", "localhost", 80, serverGuid), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera);
            Assert.False(fqid == other);
        }
    }
}
