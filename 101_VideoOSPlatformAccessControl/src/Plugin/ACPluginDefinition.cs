using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Defines any number of ACPlugins to be loaded from the plugin.
    /// </summary>
	public abstract class ACPluginDefinition
    {

        /// <summary>
        /// Id of the entire plugin, should be unique accross all vendors.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Name of the plugin.
        /// May not change accross versions
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Supported version string
        /// re-installiation required across versions
        /// </summary>
        public virtual string VersionString
        {
            get
            {
                // Override this when the supported version changes. The summary states that a
                // change of version requires reinstallation.
                return "1.0.0.0";
            }
        }

        /// <summary>
        /// May not change accross versions
        /// </summary>
        public virtual string Manufacturer
        {
            get
            {
                // This is a placeholder default, so implementations are expected to override it.
                // The summary states that it may not change across versions.
                return "Your Company name goes here";
            }
        }

        /// <summary>
        /// Constructor, can load other files etc. DRARIVEL environment not intialized.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Close, unload other files etc. Removable.
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Collection of ACPlugin's bound to this plugin.
        /// </summary>
        public abstract List<ACPlugin> ACPlugins { get; }
    }
}
