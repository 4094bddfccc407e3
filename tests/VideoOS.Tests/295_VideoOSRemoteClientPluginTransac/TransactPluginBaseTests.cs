using System;
using System.Linq;
using System.Xml;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.Transact.Webservice;
using Xunit;

namespace VideoOS.Tests.TransactBase
{
    /// <summary>The older Transact plug-in (295): an extension plug-in of the desktop client's plugin folder.</summary>
    public class TransactPluginBaseTests
    {
        /// <summary>Runs the plug-in's configuration reading, as its system information handler does after a login.</summary>
        private class ConfiguredTransactPlugin : TransactPluginBase
        {
            public void ReadConnections() => ReadConfiguration();
        }

        [Fact]
        public void ThePluginTakesItsTransactServersFromThePluginConfigurationOneUrlPerAddress()
        {
            // Made as the client's loader (038) makes it, by its parameterless constructor; under Mono the loader cannot
            // take the assembly itself (its content form's base holds a WindowsFormsIntegration host).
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
