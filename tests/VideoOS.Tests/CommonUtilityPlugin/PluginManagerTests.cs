/*
 * Loads the test assembly itself as a plug-in folder through PluginManager. It checks that the
 * only ISamplePlugin found is a SamplePlugin running in the test's own application domain.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.CommonUtility.Plugin;
using Xunit;

namespace VideoOS.Tests.CommonUtilityPlugin
{
    public interface ISamplePlugin
    {
        string DomainName { get; }
    }

    /// <summary>
    /// MarshalByRefObject would let the object be used from another domain through a proxy.
    /// DomainName reports the domain the object actually runs in, which the test compares with its
    /// own.
    /// </summary>
    public class SamplePlugin : MarshalByRefObject, ISamplePlugin
    {
        public string DomainName => AppDomain.CurrentDomain.FriendlyName;
    }

    public class PluginManagerTests
    {
        [Fact]
        public void PluginsOfAFolderAreLoadedIntoThisDomainAndHandedOutByType()
        {
            string file = typeof(SamplePlugin).Assembly.Location;

            PluginManager.LoadFromFolder(Path.GetDirectoryName(file), Path.GetFileName(file), typeof(ISamplePlugin), false, false);

            ISamplePlugin plugin = Assert.Single(PluginManager.GetPluginsOfType(typeof(ISamplePlugin)).Cast<ISamplePlugin>());
            // The client uses its plug-ins as its own objects (content types, views), so they live in its domain.
            Assert.IsType<SamplePlugin>(plugin);
            Assert.Equal(AppDomain.CurrentDomain.FriendlyName, plugin.DomainName);
        }
    }
}
