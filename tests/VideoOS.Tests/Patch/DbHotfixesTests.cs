/*
 * Checks how SqlResourceLoader picks embedded SQL scripts by version, component and direction, and
 * how it loads one by name. Also checks that DatabaseHotfixApplier rejects a product that is not a
 * server type. Files cuts each resource name down to what follows .Scripts., so the assertions
 * compare plain script file names.
 */
using System;
using System.Linq;
using Calbevia.Patch.DbHotfixes;
using Xunit;

namespace VideoOS.Tests.Patch
{
    /// <summary>
    /// The hotfix applier (286) finds its scripts among the resources of its own assembly; this
    /// test assembly compiles its source beside the scripts in Patch/Scripts.
    /// </summary>
    public class DbHotfixesTests
    {
        /// <summary>
        /// For example, a name ending in .Scripts.2021R3.security_01.sql becomes
        /// 2021R3.security_01.sql.
        /// </summary>
        private static string[] Files(string[] resources) =>
            resources.Select(r => r.Substring(r.IndexOf(".Scripts.", StringComparison.Ordinal) + ".Scripts.".Length)).ToArray();

        [Fact]
        public void UpdateScriptsOfAVersionAndComponentAreListedInOrderWithoutTheReleaseScript()
        {
            // With true, the numbered update scripts come back in order and the RTM script is left
            // out; a component with no scripts gives an empty list.
            Assert.Equal(new[] { "2021R3.security_01.sql", "2021R3.security_02.sql" },
                Files(SqlResourceLoader.ListSqlResources("2021R3", "security", true)));
            Assert.Equal(new[] { "2022R1.security_01.sql" }, Files(SqlResourceLoader.ListSqlResources("2022R1", "security", true)));
            Assert.Empty(SqlResourceLoader.ListSqlResources("2022R1", "retail", true));
        }

        [Fact]
        public void DowngradeTakesOnlyTheReleaseScript()
        {
            // With false, only the version's RTM script is returned.
            Assert.Equal(new[] { "2021R3.security_RTM.sql" }, Files(SqlResourceLoader.ListSqlResources("2021R3", "security", false)));
            Assert.Empty(SqlResourceLoader.ListSqlResources("2021R3", "retail", false));
        }

        [Fact]
        public void AListedScriptIsLoadedAndAnUnknownOneIsRefused()
        {
            // There is exactly one retail update script for 2021R3.
            var name = SqlResourceLoader.ListSqlResources("2021R3", "retail", true).Single();

            Assert.StartsWith("UPDATE [Retail].[Store]", SqlResourceLoader.LoadEmbeddedSqlFile(name));
            // An unknown name throws a plain Exception whose message quotes the name.
            var error = Assert.Throws<Exception>(() => SqlResourceLoader.LoadEmbeddedSqlFile(name + ".missing"));
            Assert.Equal($"Resource '{name}.missing' not found.", error.Message);
        }

        [Fact]
        public void AProductThatIsNoServerTypeIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new DatabaseHotfixApplier("SmartClient"));
        }
    }
}
