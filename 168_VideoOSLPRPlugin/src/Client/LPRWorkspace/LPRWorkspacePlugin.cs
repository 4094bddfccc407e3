/*
 * A workspace plugin that fills its layout with a single LPR view item. Init loads the stored
 * properties and sets a one-rectangle layout. It then either inserts a new view item that shares
 * the server communication, or rebuilds the view item from a saved configuration string. When that
 * view item's configuration changes, the string is saved again so the next Init can restore it.
 */
using System.Collections.Generic;
using VideoOS.LPR.Plugin.Client.Communication;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    public class LPRWorkspacePlugin : VideoOS.Platform.Client.WorkSpacePlugin
    {
        private ServerCommunication _serverCommunication;

        public LPRWorkspacePlugin(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        public override void Close()
        {
        }

        public override System.Guid Id
        {
            get { return Constants.LPRWorkspaceId; }
        }

        public override void Init()
        {
            // Properties must be loaded before GetProperty can read the saved configuration
            // further down.
            LoadProperties(true);
            List<System.Drawing.Rectangle> rectangleList = new List<System.Drawing.Rectangle>();
            // The layout uses a 1000 by 1000 coordinate space, so one rectangle at the origin
            // covering all of it makes the view item fill the workspace.
            rectangleList.Add(new System.Drawing.Rectangle(0, 0, 1000, 1000));
            ViewAndLayoutItem.Layout = rectangleList.ToArray();
            ViewAndLayoutItem.Name = Name;
            string properties = GetProperty("LPRWorkspaceConfiguration");
            // With no saved configuration, or only whitespace, a new view item is created with
            // empty properties.
            if (string.IsNullOrWhiteSpace(properties))
            {
                ViewAndLayoutItem.InsertViewItemPlugin(0, new LPRWorkspaceViewItemPlugin(_serverCommunication),
                    new Dictionary<string, string>());
            }
            else
            {
                ViewAndLayoutItem.InsertViewItem(0, properties);
            }
        }

        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);
            // Only changes to the LPR view item are persisted; changes to any other view item are
            // ignored.
            if (ViewAndLayoutItem.ViewItemId(index) == Constants.LPRWorkspaceViewItemId)
            {
                SetProperty("LPRWorkspaceConfiguration", ViewAndLayoutItem.ViewItemConfigurationString(index));
                // The configuration is saved immediately, so the next Init restores this view item
                // through InsertViewItem.
                SaveProperties(true);
            }
        }

        public override bool IsSetupStateSupported
        {
            get { return false; }
        }

        public override string Name
        {
            get { return VideoOS.LPR.ClientResources.ClientStrings.LPRWorkspaceTitle; }
        }
    }
}
