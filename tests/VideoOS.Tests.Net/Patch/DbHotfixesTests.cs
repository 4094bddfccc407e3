using System;
using System.Linq;
using Calbevia.Patch.DbHotfixes;
using Xunit;

namespace VideoOS.Tests.Net.Patch
{
    /// <summary>
    /// The net8.0 hotfix applier (141) finds its scripts among the resources of its own assembly;
    /// this test assembly compiles its loader beside the scripts in VideoOS.Tests/Patch/Scripts.
    /// </summary>
    public class DbHotfixesTests
    {
        private static string[] Files(string[] resources) =>
            resources.Select(r => r.Substring(r.IndexOf(".Scripts.", StringComparison.Ordinal) + ".Scripts.".Length)).ToArray();

        [Fact]
        public void ScriptsAreListedInOrderByVersionAndComponentForUpdateAndDowngrade()
        {
            Assert.Equal(new[] { "2021R3.security_01.sql", "2021R3.security_02.sql" },
                Files(SqlResourceLoader.ListSqlResources("2021R3", "security", true)));
            Assert.Equal(new[] { "2021R3.security_RTM.sql" }, Files(SqlResourceLoader.ListSqlResources("2021R3", "security", false)));
            Assert.Equal(new[] { "2021R3.retail_01.sql" }, Files(SqlResourceLoader.ListSqlResources("2021R3", "retail", true)));
        }
    }
}
