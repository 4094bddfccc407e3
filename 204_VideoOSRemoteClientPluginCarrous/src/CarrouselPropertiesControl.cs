/*
 * Backs the carousel properties panel. It fills the form's image quality and frame rate choices,
 * loads the view item's current settings and camera selections into the form, and writes edits
 * back when the form raises SettingsChangedEvent. The camera tree is rebuilt from the server
 * configuration whenever the application reports new system information, which is why the
 * subscription made in the constructor is removed in Close. ApplyCarrouselSettings compares each
 * form value with the view item and copies what differs. Only then does it tell the application
 * controller that the containing view group was modified.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;

using VideoOS.Shared;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class CarrouselPropertiesControl : ContentPropertiesControlBase
    {
        /// <summary>
        /// Each option pairs display text with an integer tag. The view item stores the tags, not
        /// the texts, and the lookups below compare tags.
        /// </summary>
        protected TaggedItem[] _imageQualityOptions;
        protected TaggedItem[] _frameRateOptions;

        public CarrouselPropertiesControl(CarrouselViewItem viewItem, ControllerManager controllerManager)
            : base(viewItem, controllerManager, new CarrouselPropertiesControlForm())
        {
            ((CarrouselPropertiesControlForm)_uiComponentForm).SettingsChangedEvent += new EventHandler(CarrouselPropertiesControl_SettingsChangedEvent);

            // This handler is attached to the application controller and detached in Close, so
            // the controller does not keep this control alive.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += new EventHandler(ApplicationController_SystemInformationChangedEvent);

            // Both option arrays must exist before UpdateCarrouselControls runs, because it
            // indexes them and falls back to element 0.
            _imageQualityOptions = new TaggedItem[5];
            _imageQualityOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityFull"), 100);
            _imageQualityOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualitySuperHigh"), 101);
            _imageQualityOptions[2] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityHigh"), 102);
            _imageQualityOptions[3] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityMedium"), 103);
            _imageQualityOptions[4] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("ImageQualityLow"), 104);

            _frameRateOptions = new TaggedItem[3];
            _frameRateOptions[0] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateUnlimited"), 0);
            _frameRateOptions[1] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateMiddle"), 1);
            _frameRateOptions[2] = new TaggedItem(_uiComponentForm.StringResourceManager.GetString("FrameRateLow"), 2);

            ((CarrouselPropertiesControlForm)_uiComponentForm).SetImageQualityOptions(_imageQualityOptions);
            ((CarrouselPropertiesControlForm)_uiComponentForm).SetFrameRateOptions(_frameRateOptions);

            // Initial fill from the view item, which also builds the camera tree with the already
            // selected cameras checked.
            UpdateCarrouselControls();
        }

        /// <summary>
        /// The rebuild discards any unsaved checkmarks in the tree and replaces them with the
        /// selections stored in the view item.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // Update the tree as this event holds information about server configuration changes
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                UpdateTree();
            }
        }

        public override void Close()
        {
            // A newly created delegate for the same method and target compares equal, so this
            // removes the handler added in the constructor.
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= new EventHandler(ApplicationController_SystemInformationChangedEvent);
            base.Close();
        }

        private void CarrouselPropertiesControl_SettingsChangedEvent(object sender, EventArgs e)
        {
            // Put changed data into the view item
            ApplyCarrouselSettings((CarrouselViewItem)_viewItem);
        }

        /// <summary>
        /// Each list is scanned for the option whose tag equals the stored value. With no match the
        /// first option stays selected: for example, a stored FrameRate of 5 shows the tag-0
        /// option. If tags repeat, the last match wins.
        /// </summary>
        protected void UpdateCarrouselControls()
        {
            UpdateTree();

            TaggedItem imageQualityOption = _imageQualityOptions[0];
            foreach (TaggedItem imageQualityTaggedItem in _imageQualityOptions)
            {
                if ((int)imageQualityTaggedItem.Tag == ((CarrouselViewItem)_viewItem).ImageQuality)
                    imageQualityOption = imageQualityTaggedItem;
            }
            ((CarrouselPropertiesControlForm)_uiComponentForm).CurrentImageQuality = imageQualityOption;

            TaggedItem frameRateOption = _frameRateOptions[0];
            foreach (TaggedItem frameRateTaggedItem in _frameRateOptions)
            {
                if ((int)frameRateTaggedItem.Tag == ((CarrouselViewItem)_viewItem).FrameRate)
                    frameRateOption = frameRateTaggedItem;
            }
            ((CarrouselPropertiesControlForm)_uiComponentForm).CurrentFrameRate = frameRateOption;
            ((CarrouselPropertiesControlForm)_uiComponentForm).CurrentInterval = ((CarrouselViewItem)_viewItem).Interval;
            ((CarrouselPropertiesControlForm)_uiComponentForm).MaintainAspectRatioCheckState = ((CarrouselViewItem)_viewItem).MainTainImageAspectRatio;
        }

        /// <summary>
        /// Settings are compared against the parameter, while the old selections and the view group
        /// lookup use _viewItem. The settings handler passes _viewItem itself, so both refer to the
        /// same item.
        /// </summary>
        public void ApplyCarrouselSettings(CarrouselViewItem CarrouselViewItem)
        {
            bool viewItemModified = false;

            // The casts assume the form's current choices are TaggedItems with int tags, as set up
            // in the constructor.
            int imageQuality = (int)((TaggedItem)((CarrouselPropertiesControlForm)_uiComponentForm).CurrentImageQuality).Tag;
            if (imageQuality != CarrouselViewItem.ImageQuality)
            {
                CarrouselViewItem.ImageQuality = imageQuality;
                viewItemModified = true;
            }

            int frameRate = (int)((TaggedItem)((CarrouselPropertiesControlForm)_uiComponentForm).CurrentFrameRate).Tag;
            if (frameRate != CarrouselViewItem.FrameRate)
            {
                CarrouselViewItem.FrameRate = frameRate;
                viewItemModified = true;
            }

            bool maintainAspectRatio = ((CarrouselPropertiesControlForm)_uiComponentForm).MaintainAspectRatioCheckState;
            if (maintainAspectRatio != CarrouselViewItem.MainTainImageAspectRatio)
            {
                CarrouselViewItem.MainTainImageAspectRatio = maintainAspectRatio;
                viewItemModified = true;
            }

            int interval = ((CarrouselPropertiesControlForm)_uiComponentForm).CurrentInterval;
            if (interval != CarrouselViewItem.Interval)
            {
                CarrouselViewItem.Interval = interval;
                viewItemModified = true;
            }

            Hashtable oldSelections = ((CarrouselViewItem)_viewItem).Selections;
            Hashtable newSelections = ReadTree();
            // Selections count as unchanged only when the counts match and every old camera id is
            // in the new set. For example, old {A,B} and new {A,C} have equal counts, but B is
            // missing, so this is a change.
            if (newSelections.Count != oldSelections.Count)
                viewItemModified = true;
            else
            {
                foreach (Guid g in oldSelections.Keys)
                {
                    if (newSelections[g] == null) viewItemModified = true;
                }
            }

            // Selections are written only inside this branch, together with any other change. A
            // single ViewGroupModified call covers all of them.
            if (viewItemModified == true)
            {
                CarrouselViewItem.Selections = newSelections;
                ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
                ApplicationController.ViewGroupEventArgs viewGroupEventArgs = new ApplicationController.ViewGroupEventArgs(viewGroup);
                _controllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);
            }
        }

        /// <summary>
        /// Top-level nodes are recorders and their children are cameras, and ReadTree depends on
        /// this two-level shape. Each camera node's Tag holds a TaggedItem whose Tag is the
        /// camera's DeviceId, the same key used in the view item's Selections.
        /// </summary>
        protected void UpdateTree()
        {
            TreeView treeView = ((CarrouselPropertiesControlForm)_uiComponentForm).SelectionTreeView;
            Hashtable selections = ((CarrouselViewItem)_viewItem).Selections;

            treeView.Scrollable = true;
            // BeginUpdate and EndUpdate stop the control from redrawing for every added node. With
            // no system information yet, the tree is left empty.
            treeView.BeginUpdate();
            treeView.Nodes.Clear();

            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                // Loop through all recorders
                foreach (Recorder recorder in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders)
                {
                    TreeNode recorderNode = new TreeNode();
                    recorderNode.Text = recorder.Name;
                    recorderNode.Tag = recorder;
                    recorderNode.ImageIndex = 0;
                    recorderNode.SelectedImageIndex = 0;
                    // Recorder nodes end with a null Tag, so only camera nodes carry data.
                    recorderNode.Tag = null;

                    // Loop through recorder's cameras
                    foreach (Camera camera in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCameras(recorder.RecorderId))
                    {
                        TreeNode recorderCameraNode = new TreeNode();
                        recorderCameraNode.Text = camera.Name;
                        recorderCameraNode.Tag = camera;
                        recorderCameraNode.ImageIndex = 1;
                        recorderCameraNode.SelectedImageIndex = 1;
                        recorderCameraNode.Checked = selections.ContainsKey(camera.DeviceId);

                        recorderCameraNode.Tag = new TaggedItem(camera.Name, camera.DeviceId);
                        recorderNode.Nodes.Add(recorderCameraNode);
                    }

                    treeView.Nodes.Add(recorderNode);
                }
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Builds a set keyed by camera DeviceId with empty-string values, where only the key
        /// matters. Checked recorder nodes are ignored and only checked cameras count.
        /// </summary>
        private Hashtable ReadTree()
        {
            TreeView treeView = ((CarrouselPropertiesControlForm)_uiComponentForm).SelectionTreeView;
            Hashtable selections = new Hashtable();
            TreeNode recorderNode;

            foreach (TreeNode node in treeView.Nodes)
            {
                recorderNode = (TreeNode)node;
                foreach (TreeNode camNode in recorderNode.Nodes)
                {
                    if (camNode.Checked == true)
                        selections.Add(((TaggedItem)camNode.Tag).Tag, "");
                }
            }
            return selections;
        }
    }
}
