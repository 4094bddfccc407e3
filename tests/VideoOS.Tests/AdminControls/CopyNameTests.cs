using System;
using VideoOS.Administration.Controls;
using Xunit;

namespace VideoOS.Tests.AdminControls
{
    /// <summary>
    /// The copy names that the admin client gives copied profiles (260's CopyName): the first free
    /// of "name-Copy", "name-Copy(2)", ... among the names there are.
    /// </summary>
    public class CopyNameTests
    {
        private sealed class Named
        {
            public string Name { get; set; }
        }

        [Fact]
        public void TheFirstFreeNumberedCopyNameIsTakenAndAnUnreadableCollectionGivesTheSourceName()
        {
            Assert.Equal("Profile-Copy", CopyName.GetCopyName("Profile", new[] { new Named { Name = "Profile" } }));
            Assert.Equal("Profile-Copy(3)", CopyName.GetCopyName("Profile", new[] { new Named { Name = "Profile-Copy" }, new Named { Name = "Profile-Copy(2)" } }));
            Assert.Equal("Profile", CopyName.GetCopyName("Profile", new[] { new Named { Name = "" } }));
            Assert.Throws<ArgumentException>(() => CopyName.GetCopyName("Profile", new object[] { 1 }));
        }
    }
}
