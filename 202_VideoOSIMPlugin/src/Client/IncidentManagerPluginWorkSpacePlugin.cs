using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// The WorkSpacePlugin extends the functionality of Smart Client with a new workspace. 
    /// 
    /// Each workspace must have a view item plugin component which is responsible to retrieve property information and save the properties.
    /// 
    /// If there is any associated properties for the workspace plugin the Smart Client layout will be saved on each modification. These properties are related to a particular 
    /// workspace plugin as long as the plugin remains in the layout. The saving followed by a change action is not done immediately but rather postponed a second to provide
    /// efficient saving if there is multiple changes after each other.
    /// </summary>
    public class IncidentManagerPluginWorkSpacePlugin : WorkSpacePlugin
    {
        /// <summary>
        /// Holds every receiver token from Init so Close can unregister all of them.
        /// </summary>
        private List<object> _messageRegistrationObjects = new List<object>();

        /// <summary>
        /// Gets the Id - A unique Id, randomly generated in the setup.
        /// 
        /// The Id is used by the platform to match the binding between windows plugins and view item plugins.
        /// 
        /// The unique Id must match the view item plugin.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Must match the Id that toolbar placement uses to show the button in this
                // workspace.
                return IncidentManagerPluginDefinition.IncidentManagerWorkSpacePluginId;
            }
        }

        /// <summary>
        /// Gets the name of the workspace plugin.
        /// 
        /// The name is used for display in window, the tab of the associated view item plugin, the dropdown menu for smart client, etc.
        /// </summary>
        public override string Name
        {
            get { return Strings.Incidents; }
        }

        /// <summary>
        /// The IsSetupStateSupported if the workspace plugin supports setup
        /// </summary>
        public override bool IsSetupStateSupported
        {
            get
            {
                // The workspace has no setup mode.
                return false;
            }
        }

        /// <summary>
        /// Called by the environment when the plugin should initialize itself.
        /// </summary>
        public override void Init()
        {
            //This call allows all items to acces its associated properties during this initialize call
            LoadProperties(true);

            // Used to clear the workspace notification when this workspace is shown.
            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                ShownWorkSpaceChangedReceiver,
                new MessageIdFilter(MessageId.SmartClient.ShownWorkSpaceChangedIndication)));

            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                WorkSpaceStateChangedReceiver,
                new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication)));

            // This filter uses a literal message id string instead of a MessageId constant.
            _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                SelectedViewChangedReceiver,
                new MessageIdFilter("SmartClient.SelectedViewChangedIndication")));

            // A single rectangle covering the full 1000 by 1000 layout space gives one pane
            // filling the workspace.
            List<Rectangle> rectangles = new List<Rectangle>();
            rectangles.Add(new Rectangle(0, 0, 1000, 1000));
            ViewAndLayoutItem.Layout = rectangles.ToArray();
            ViewAndLayoutItem.Name = Name;

            // The pane at index 0 is the incident view item; its settings start empty.
            ViewAndLayoutItem.InsertViewItemPlugin(0,
                new IncidentManagerPluginWorkSpaceViewItemPlugin(), new Dictionary<string, string>());
        }

        /// <summary>
        /// Called by the platform if the plugin should close.
        /// </summary>
        public override void Close()
        {
            foreach (var o in _messageRegistrationObjects)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(o);
            }
            // Clearing the list keeps a second Close from unregistering the same tokens again.
            _messageRegistrationObjects.Clear();
        }

        /// <summary>
        /// The ViewItemConfigurationModified will be called if the related ViewItemPlugin configurationstring has been changed.
        /// 
        /// Usually this should call SaveProperties.
        /// </summary>
        /// <param name="index">The index of the related ViewItemPlugin</param>
        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);

            // Only camera panes have their configuration stored, under keys such as "Camera0" for
            // index 0.
            if (ViewAndLayoutItem.ViewItemId(index) == ViewAndLayoutItem.CameraBuiltinId)
            {
                SetProperty("Camera" + index.ToString(), ViewAndLayoutItem.ViewItemConfigurationString(index));
                // Saves right away after each camera configuration change.
                SaveProperties(true);
            }
        }

        private object ShownWorkSpaceChangedReceiver(Message message, FQID sender, FQID related)
        {
            // Clears the badge only when the workspace now shown is this one.
            if (message.Data is Item && ((Item)message.Data).FQID.ObjectId == Id)
            {
                Notification = null;
            }
            return null;
        }

        /// <summary>
        /// Registered but ignores the message and returns null.
        /// </summary>
        private object WorkSpaceStateChangedReceiver(Message message, FQID sender, FQID related)
        {
            return null;
        }

        private object SelectedViewChangedReceiver(Message message, FQID sender, FQID related)
        {
            return null;
        }
    }
}
