/*
 * Connects the API event layer to the client's extension plug-in mechanism: when the host calls
 * Init with its controller manager, the manager is passed to the EventManager singleton, which
 * subscribes to controller events and re-raises them to API subscribers.
 */
using System;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.API.Event
{
    public class EventManagerInitializer : IExtensionPlugin
    {
        #region IExtensionPlugin Properties
        System.Windows.Forms.MenuItem ApplicationSubContextMenu
        {
            get { return null; }
        }
        #endregion
        #region IExtensionPlugin Members
        void IExtensionPlugin.Init(IControllerManager controllerManager)
        {
            // EventManager keeps only the first controller manager it receives, so repeated Init
            // calls add no further subscriptions.
            EventManager.Instance.Init(controllerManager);
        }
        void IExtensionPlugin.Close()
        {
           
        }
        #endregion
        #region IPlugin Members
        Guid IPlugin.Id
        {
            // Each call builds a new Guid from the same text, so every returned id compares equal.
            get { return new Guid("EF6E8C6B-79DA-4deb-9BD0-56FA823197D8"); }
        }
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
        #endregion
    }
}
