using System;
using System.Drawing;

using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The alarm view item.
    /// </summary>
    public class AlarmViewItemPlugin : ViewItemPlugin
    {
        private readonly AlarmSecurityClientManager _securityClientManager;
        private readonly AlarmNotifyManager _alarmNotifyManager;

        /// <summary>
        /// Constructor for the ViewItemPlugin
        /// </summary>
        /// <param name="securityClientManager">The security client manager.</param>
        /// <param name="alarmNotifyManager">AlarmNotifyManager manages alarm list updates triggered from event server events</param>
        public AlarmViewItemPlugin(AlarmSecurityClientManager securityClientManager, AlarmNotifyManager alarmNotifyManager)
        {
            _securityClientManager = securityClientManager;
            _alarmNotifyManager = alarmNotifyManager;
        }

        /// <summary>
        /// Unhide standard Plugin Id
        /// </summary>
        public override Guid Id
        {
            get { return AlarmPluginDefinition.AlarmViewItemPluginId; }
        }

        /// <summary>
        /// Plugin Icon
        /// </summary>
        public override Image Icon
        {
            get { return AlarmPluginDefinition._treeNodeImageList; }
        }

        /// <summary>
        /// Plugin Name
        /// </summary>
        public override string Name
        {
            get { return Shared.Resources.Strings.StringResources.AlarmListPluginName; }
        }

        /// <summary>
        /// Performs any initialization the plugin requires after it is loaded.
        /// This method is called after a call to VideoOS.ServerSdk.SDK.Init() or VideoOS.ClientSdk.SDK.Init().
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Perform any closing down of resources that is required.
        /// This method is called when a call to VideoOS.ServerSdk.SDK.Close() or VideoOS.ClientSdk.SDK.Close() is made.
        /// </summary>
        public override void Close()
        {
            // Closes managers that are shared by every view item manager and control this plugin
            // created. Only the notify manager is null-checked.
            _securityClientManager.Close();
            _alarmNotifyManager?.Close();
        }

        /// <summary>
        /// Generate an instance of the ViewItemManager class.
        /// ViewItemManager method is used to communicate information regarding a ViewItem.
        /// A user control for display/use by the end user of the system is generated from this instance.
        /// Configuration panel returns also a ViewItemManger instance - but in this case also a UI for use by Administrators of the system.
        /// </summary>
        /// <returns></returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            // Because ViewItems can have multiple copies in layouts (and in different scenes in one layout), it is recommended that no data be store in the ViewItemManager.
            // It is the ViewItemUserControl that is created in the method above that will hold specific data for that individual displayed item.
            // The only exception to this is just ConfigurableItem information, which can be saved in the Property field of the ViewItemManager.
            return new AlarmViewItemManager(_securityClientManager, _alarmNotifyManager);
        }
    }
}
