using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.Transact.Webservice;
using Xunit;

namespace VideoOS.Tests.TransactBase
{
    /// <summary>The older Transact plug-in (295): an extension plug-in of the desktop client's plugin folder.</summary>
    public class TransactPluginBaseTests
    {
        [Fact]
        public void TheClientLoadsTheTransactPluginAsAnExtensionPluginFromItsFolder()
        {
            // As the client loads its plug-ins: the DLL with its plugin.def in a plug-in folder, through 038's loader.
            string folder = Path.Combine(Path.GetTempPath(), "TransactBasePlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(TransactPluginBase).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.Transact.Base.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.Transact.Base.dll\"/><load env=\"SmartClient\"/></plugin>");
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);

            IExtensionPlugin plugin = PluginManager.GetPluginsOfType(typeof(IExtensionPlugin)).Cast<IExtensionPlugin>().Single(p => p.GetType() == typeof(TransactPluginBase));

            Assert.Equal(new Guid("B3FE37A5-F2DC-4509-A49A-E14089341066"), plugin.Id);
            // The plug-in registers itself under its instance name, where its receipts and filters find it.
            Assert.Same(plugin, TransactPluginBase.GetInstance(typeof(TransactPluginBase).Name));
        }

        /// <summary>Runs the plug-in's configuration reading, as its system information handler does after a login.</summary>
        private class ConfiguredTransactPlugin : TransactPluginBase
        {
            public void ReadConnections() => ReadConfiguration();
        }

        [Fact]
        public void ThePluginTakesItsTransactServersFromThePluginConfigurationOneUrlPerAddress()
        {
            var plugin = new ConfiguredTransactPlugin();
            Assert.Same(plugin, TransactPluginBase.GetInstance(typeof(TransactPluginBase).Name));
            var configuration = new XmlDocument();
            configuration.LoadXml(
                "<pluginconfiguration><transactplugin><connections>" +
                "<connection name=\"TransactService\" host=\"127.0.0.1\" port=\"9001\" outsidehost=\"localhost\" outsideport=\"9002\" id=\"" + Guid.NewGuid() + "\"/>" +
                "<connection name=\"Store2\" host=\"127.0.0.1\" port=\"\" id=\"" + Guid.NewGuid() + "\"/>" +
                "</connections></transactplugin></pluginconfiguration>");
            plugin.SetPluginConfiguration(configuration);

            plugin.ReadConnections();
            try
            {
                Assert.Equal(new[] { "http://127.0.0.1:9001/TransactService", "http://localhost:9002/TransactService" }, plugin.Servers.ToArray());
                Assert.Equal(2, plugin.GetActiveSourceRetrieverCount());
            }
            finally
            {
                // Reading an empty configuration stops the source retrievers that the first reading started.
                plugin.SetPluginConfiguration(new XmlDocument());
                plugin.ReadConnections();
            }
            Assert.Empty(plugin.Servers);
        }

        [Fact]
        public void AWildcardFilterMatchesWholeReceiptLinesAndGivesTheSameRuleInSql()
        {
            var pattern = new SearchPattern("a*1#", SearchPattern.SearchTypes.Wildcards, false);

            Assert.True(pattern.Match(new WSTransactLine { Text = "AB17" }));
            Assert.False(pattern.Match(new WSTransactLine { Text = "AB1x" }));
            Assert.False(pattern.Match(new WSTransactLine { Text = "XAB17" }));
            Assert.Equal("LIKE 'a%1[0123456789]' ESCAPE '\\'", pattern.SQLPattern);
        }
    }
}
