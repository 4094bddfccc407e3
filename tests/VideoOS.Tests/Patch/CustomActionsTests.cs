/*
 * Exercises two parts of the patch custom actions that need no installer session: choosing a
 * custom action by product name, and adding or changing an appSettings value in a configuration
 * file. ConfigFileHelper is reached by reflection, with TryUpdateConfig called by name against a
 * throwaway file in the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Calbevia.Patch.CustomActions;
using Xunit;

namespace VideoOS.Tests.Patch
{
    /// <summary>
    /// The patch's custom actions (163) run inside msiexec, whose session needs msi.dll; their
    /// product lookup and the configuration edit run here.
    /// </summary>
    public class CustomActionsTests
    {
        [Fact]
        public void TheProductPropertyPicksItsCustomActionIgnoringCase()
        {
            // The lookup ignores case, so lower-case managementserver and mixed-case MobileServer
            // both resolve.
            Assert.IsType<ManagementServerInstallerCustomAction>(CustomActionHelper.GetByName("managementserver"));
            Assert.IsType<MobileServerInstallerCustomAction>(CustomActionHelper.GetByName("MobileServer"));

            // A name with no matching key fails with one message; NotSelected has a key but no
            // IProcessAction implementation, and fails with another.
            Assert.Contains("does not have matching custom action key", Assert.Throws<ArgumentException>(() => CustomActionHelper.GetByName("LogServer")).Message);
            Assert.Contains("does not have IProcessAction interface implemented", Assert.Throws<ArgumentException>(() => CustomActionHelper.GetByName("NotSelected")).Message);
        }

        [Fact]
        public void TheConfigurationSettingIsAddedOrChangedAndAMissingFileIsReported()
        {
            var helperType = typeof(CustomActionHelper).Assembly.GetType("Calbevia.Patch.CustomActions.ConfigFileHelper");
            // Passing true allows a non-public constructor to be used.
            var helper = Activator.CreateInstance(helperType, true);
            Func<string, string, bool> update = (path, value) =>
                (bool)helperType.GetMethod("TryUpdateConfig").Invoke(helper, new object[] { path, "UseOnlineHelp", value });
            // A unique name keeps separate runs apart; the file starts with one unrelated setting.
            var config = Path.Combine(Path.GetTempPath(), "patch-" + Guid.NewGuid().ToString("N") + ".exe.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='Other' value='1' /></appSettings></configuration>");
            try
            {
                // The first call adds the key and the second changes it, and both report success.
                // The final value is False and Other keeps its value of 1.
                Assert.True(update(config, "True"));
                Assert.True(update(config, "False"));

                var settings = XDocument.Load(config).Root.Element("appSettings");
                Assert.Equal("False", (string)settings.Elements("add").Single(e => (string)e.Attribute("key") == "UseOnlineHelp").Attribute("value"));
                Assert.Equal("1", (string)settings.Element("add").Attribute("value"));
                // A path that does not exist returns false instead of throwing.
                Assert.False(update(config + ".missing", "False"));
            }
            finally
            {
                // The file is deleted even when an assertion fails.
                File.Delete(config);
            }
        }
    }
}
