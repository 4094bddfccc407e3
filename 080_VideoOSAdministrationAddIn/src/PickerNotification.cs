/*
 * Picks a notification profile for a rule and stores the profile's ID as a GUID string. GetChoice
 * loads the notification tree, preselects the stored profile and, on OK, returns the ID of the
 * chosen profile. GetDisplayString and ValidateSelectionExists resolve the same GUID through
 * NotificationProfiles, where a null result means the profile was deleted.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    public class PickerNotification : IPicker
    {
        private ConfigurationManager configurationManager;
        private ImageList imageList;

        public PickerNotification(ConfigurationManager configurationManager, ImageList imageList)
        {
            this.imageList = imageList;
            this.configurationManager = configurationManager;
        }

        #region IPicker Members

        public string GetChoice(string selection)
        {
            using (DialogNotification dialogNotification = new DialogNotification())
            {
                NotificationTree notificationTree = dialogNotification.NotificationTree;
                notificationTree.ImageList = imageList;
                // The tree gets its image list and is loaded before SelectNotificationNode is
                // called on it.
                notificationTree.Load(configurationManager, false);
                if (!string.IsNullOrEmpty(selection))
                {
                    // An unknown GUID gives null, and the dialog then opens with nothing
                    // preselected.
                    NotificationProfile notificationProfile = configurationManager.NotificationProfiles[new Guid(selection)];
                    if (notificationProfile != null)
                    {
                        notificationTree.SelectNotificationNode(notificationProfile);
                    }
                }
                if (dialogNotification.ShowDialog() == DialogResult.OK)
                {
                    // Only a node tagged with a NotificationProfile changes the selection; OK with
                    // any other node or with nothing selected keeps the previous value.
                    if (notificationTree.SelectedNodes.Count > 0 && notificationTree.SelectedNodes[0].Tag is NotificationProfile)
                    {
                        selection = ((NotificationProfile)notificationTree.SelectedNodes[0].Tag).ID.ToString();
                    }
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            string cp = "";
            // Requires a GUID string, because an empty selection makes the Guid constructor throw.
            // A missing profile shows the DeletedProfile resource text.
            if (configurationManager.NotificationProfiles[new Guid(selection)] != null)
            {
                cp = configurationManager.NotificationProfiles[new Guid(selection)].Name;
            }
            else
            {
                cp = VideoOS.Administration.AddIn.Properties.Pickers.DeletedProfile;
            }
            return cp;
        }

        public bool ValidateSelectionExists(string selection)
        {
            // True only when the stored GUID still maps to a notification profile.
            return configurationManager.NotificationProfiles[new Guid(selection)] != null;
        }

        #endregion
    }
}
