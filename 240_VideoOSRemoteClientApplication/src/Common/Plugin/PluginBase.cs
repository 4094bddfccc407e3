using System;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Base class for a plug-in. The class handles the plug-in lifetime and provides methods for registering new views and workspaces.
    /// </summary>
    public abstract class PluginBase : IPlugin
    {
        /// <summary>
        /// Volatile so that a value written on one thread is seen by readers on other threads.
        /// Nothing in this class sets it, so PluginLicenseOk stays false unless a subclass
        /// overrides it.
        /// </summary>
        private volatile bool _licenseOk = false;

        /// <summary>
        /// Gets the <see cref="Guid"/> that should be used as plug-in kind Guid for this plugin.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Indicates whether the license for this plugin has been verified or not. 
        /// If the license has not been verified then this is assumed to mean that the license is ok.
        /// </summary>
        public virtual bool PluginLicenseOk
        {
            get => _licenseOk;
        }

        /// <summary>
        /// Sets the configuration of the plugin.
        /// </summary>
        /// <param name="pluginConfigurationXml">The configuration XML</param>
        public void SetPluginConfiguration(XmlDocument pluginConfigurationXml)
        {
            PluginConfiguration = pluginConfigurationXml;
        }

        /// <summary>
        /// The configuration last set by <see cref="SetPluginConfiguration"/>; null until then.
        /// </summary>
        public XmlDocument PluginConfiguration { get; private set; }
    }
}
