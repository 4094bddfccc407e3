using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using VideoOS.Platform;

namespace VideoOS.AccessControl.Plugin.UI.CameraToDoorMapper
{
    /// <summary>
    /// Interaction logic for DoorRowDetailsUserControl.xaml
    /// </summary>
    public partial class DoorRowDetailsUserControl
    {
        /// <summary>
        /// Event used to notify if the configuration (the mapping of camera to access point) changed.
        /// </summary>
        public event EventHandler ConfigurationChanged = delegate { };

        public DoorRowDetailsUserControl()
        {
            InitializeComponent();
        }
           
  
        /// <summary>
        /// Delete a camera mapping from the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (sender is Hyperlink hyperLink)
            {
                if (hyperLink.DataContext is CameraToDoorMapperUserControl.CameraMappingInfo mappingInfo)
                {
                    // The row lives in the owning access point's collection, so removing it
                    // through that back reference also drops it from the bound list above.
                    mappingInfo.AccessPointInfo.CameraMappingInfos.Remove(mappingInfo);
                    // Raised only when a mapping was actually removed, so listeners can mark the
                    // configuration as changed.
                    ConfigurationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Drag is entering the allowed area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccessPointGrid_OnDragEnter(object sender, DragEventArgs e)
        {
            // Starts as refused, so anything other than a single camera that is not yet linked
            // shows the no-drop cursor.
            e.Effects = DragDropEffects.None;
            if (((FrameworkElement)sender).DataContext is CameraToDoorMapperUserControl.AccessPointInfo accessPointInfo &&
                e.Data.GetDataPresent("CameraItem"))
            {
                Item itemData = e.Data.GetData("CameraItem") as Item;
                // Only plain camera items are accepted; folders and other kinds are refused.
                if (itemData != null && itemData.FQID.Kind == Kind.Camera && itemData.FQID.FolderType == FolderType.No)
                {
                    // A camera already linked to this access point is refused by its object id, so
                    // it is never listed twice.
                    if (!accessPointInfo.CameraMappingInfos.Any(ci => ci.CameraItem.FQID.ObjectId == itemData.FQID.ObjectId))
                    {
                        // Shows the camera's name as the drop hint while it hovers over the row.
                        accessPointInfo.DropCameraName = itemData.Name;
                        e.Effects = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
        }

        /// <summary>
        /// Drag is leaving the allowed area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccessPointGrid_OnDragLeave(object sender, DragEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is CameraToDoorMapperUserControl.AccessPointInfo accessPointInfo)
            {
                // Clearing the name brings back the default drop hint through the converter.
                accessPointInfo.DropCameraName = string.Empty;
            }
        }

        /// <summary>
        /// Drag is dropping in the allowed area - create a new mapping entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccessPointGrid_OnDrop(object sender, DragEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is CameraToDoorMapperUserControl.AccessPointInfo accessPointInfo)
            {
                // The item is taken without checking its kind again, so a drop relies on the
                // earlier drag checks having refused anything else.
                Item itemData = e.Data.GetData("CameraItem", true) as Item;
                // The duplicate check is repeated here, so a duplicate that reaches the drop is
                // ignored and raises no event.
                if (itemData != null && !accessPointInfo.CameraMappingInfos.Any(ci => ci.CameraItem.FQID.ObjectId == itemData.FQID.ObjectId))
                {
                    accessPointInfo.CameraMappingInfos.Add(new CameraToDoorMapperUserControl.CameraMappingInfo(accessPointInfo, itemData));
                    accessPointInfo.DropCameraName = string.Empty;
                    ConfigurationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Drag is hovering over the allowed area - change color of the message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccessPointGrid_DragOver(object sender, DragEventArgs e)
        {
            // DragOver follows DragEnter and sets the effect on every move; returning without
            // setting it would leave the default effect.
            if (((FrameworkElement)sender).DataContext is CameraToDoorMapperUserControl.AccessPointInfo accessPointInfo &&
                          e.Data.GetDataPresent("CameraItem"))
            {
                Item itemData = e.Data.GetData("CameraItem") as Item;
                if (itemData != null && itemData.FQID.Kind == Kind.Camera && itemData.FQID.FolderType == FolderType.No)
                {
                    if(!accessPointInfo.CameraMappingInfos.Any(ci=>ci.CameraItem.FQID.ObjectId == itemData.FQID.ObjectId))
                    {
                        accessPointInfo.DropCameraName = itemData.Name;
                        e.Effects = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
        }
    }
}
