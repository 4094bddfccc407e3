using System;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in of the client, found by the plug-in manager in the application and plug-in folders; see <see cref="PluginBase"/>.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// The plug-in kind Guid.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Whether the license for this plugin has been verified.
        /// </summary>
        bool PluginLicenseOk { get; }

        /// <summary>
        /// Sets the configuration of the plugin.
        /// </summary>
        void SetPluginConfiguration(XmlDocument pluginConfigurationXml);
    }
}
