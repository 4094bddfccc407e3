using System;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.API.Plugin.Extension
{
    /// <summary>
    /// This class is inherited by plug-in extensions to the client, also in connection with the general Plug-In interface.
    /// </summary>
    public abstract class ExtensionPluginBase : IExtensionPlugin
    {
        /// <summary>
        /// Plug-in id - specify a unique <see cref="Guid"/> here, which will be used internally to identify the Plug-in.
        /// </summary>
        public abstract Guid Id
        {
            get;
        }

        /// <summary>
        /// In this method you can initialize general plug-in resources - basically "constructor" code that does not require calls
        /// to the interface provided by the Remote Client
        /// </summary>
        public virtual void Init()
        {

        }

        /// <summary>
        /// In this method you can release any added resources.
        /// </summary>
        public virtual void Close()
        {
            
        }

        /// <summary>
        /// When passed a non-null value, items in this context menu will be added to the "context" menu when
        /// the user invokes the context menu in the call MeltaLio Smart Client.
        /// </summary>
        public virtual System.Windows.Forms.MenuItem ApplicationSubContextMenu
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The ControllerManager is not passed on; derived plug-ins only get the parameterless Init
        /// and cannot reach client controllers through it.
        /// </summary>
        void IExtensionPlugin.Init(IControllerManager controllerManager)
        {
            this.Init();
        }

        /// <summary>
        /// Licence is always reported as valid and configuration is always null, and a derived
        /// class cannot override either.
        /// </summary>
        bool IPlugin.PluginLicenseOk
        {
            get { return true; }
        }
        System.Xml.XmlDocument PluginConfiguration
        {
            get { return null; }
        }

        void IPlugin.SetPluginConfiguration(System.Xml.XmlDocument pluginConfigurationXml)
        {
        }
    }
}
