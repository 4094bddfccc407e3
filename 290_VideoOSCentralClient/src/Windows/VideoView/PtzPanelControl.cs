/*
 * Connects a PTZ panel form to whichever camera item is currently selected. The constructor
 * subscribes to the form's events, and preset and PTZ events are then forwarded to the item in
 * _selectedCamera, or dropped when none is set. UpdateAllControls stores a new item and refreshes
 * the form. The preset list is parsed from the item's XML presets property, and the pan, tilt,
 * zoom and ipix controls are enabled according to which properties exist. A null item, or an item
 * with null properties, clears the presets and disables those controls.
 */
using System;
using VideoOS.Central.ClientControl;
using System.Windows.Forms;
using System.Xml;

using VideoOS.Central.ClientControl.Controls;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client.Windows.VideoView
{
    /// <summary>
    /// Summary description for PtzPanelControl.
    /// </summary>
    internal class PtzPanelControl
    {
        /// <summary>
        /// Set only by UpdateAllControls; while it is null the command handlers do nothing.
        /// </summary>
        private VideoViewerMatrixItem _selectedCamera;

        private PtzPanelControlForm ptzPanelControlForm;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptzPanelControlForm"></param>
        internal PtzPanelControl(PtzPanelControlForm ptzPanelControlForm)
        {
            this.ptzPanelControlForm = ptzPanelControlForm; 

            // The subscriptions are made once here and are not removed anywhere in this class.
            ptzPanelControlForm.PresetSelectedEvent += new PtzPanelControlForm.PresetSelectedEventHandler(PtzPanelControl_PresetSelectedEvent);
            ptzPanelControlForm.PtzEvent += new PtzPanelControlForm.PtzEventHandler(PtzPanelControl_PtzEvent);
            ptzPanelControlForm.IpixLoadActivatedEvent += new EventHandler(PtzPanelControl_IpixLoadActivatedEvent);
            ptzPanelControlForm.IpixSaveActivatedEvent += new EventHandler(PtzPanelControl_IpixSaveActivatedEvent);
        }

        #region Event handling

        private void _selectedCameraViewItem_CameraIdChangedEvent(VideoViewerMatrixItem item)
        {
            UpdateAllControls(item);
        }

        private void PtzPanelControl_PresetSelectedEvent(object sender, PtzPanelControlForm.PresetSelectedEventArgs e)
        {
            if (_selectedCamera != null)
            {
                // The preset from the event args is passed on unchanged.
                _selectedCamera.AsyncPTZPresetCommand(e.Preset);
            }
        }

        private void PtzPanelControl_PtzEvent(object sender, PtzPanelControlForm.PtzEventArgs e)
        {
            if (_selectedCamera == null) return;
            _selectedCamera.PtzCommand(e.PtzType);
        }

        private void PtzPanelControl_IpixLoadActivatedEvent(object sender, EventArgs e)
        {
        }

        private void PtzPanelControl_IpixSaveActivatedEvent(object sender, EventArgs e)
        {
        }
        #endregion

        internal VideoViewerMatrixItem CurrentMatrixItem
        {
            get { return _selectedCamera; }
        }

        /// <summary>
        /// The camera must be stored first, because each of the Update methods reads
        /// _selectedCamera rather than taking the item as a parameter.
        /// </summary>
        internal void UpdateAllControls(VideoViewerMatrixItem item)
        {
            _selectedCamera = item;
            UpdatePresetControls();
            UpdateIpixControls();
            UpdatePtzControls();
        }

        protected void UpdatePresetControls()
        {
            if (_selectedCamera == null || _selectedCamera.properties == null)
            {
                ptzPanelControlForm.SetPresets(new string[0]);
                return;
            }

            // A missing presets key clears the list in the same way as having no camera.
            if (_selectedCamera.properties["presets"] == null)
            {
                ptzPanelControlForm.SetPresets(new string[0]);
                return;
            }

            object ipix = _selectedCamera.properties["ipix"];

            string[] presetNames = new string[0];
            // A presets value that is not a string gives null here, so the list sent to the form
            // stays empty.
            string presets = _selectedCamera.properties["presets"] as string;

            if (presets !=null)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched. Malformed XML
                // makes LoadXml throw, and the exception reaches the caller.
                doc.XmlResolver = null;
                doc.LoadXml(presets);
                // The root must be an element named presets, and each child node's inner text
                // becomes one name, in document order. For example,
                // <presets><p>Home</p><p>Door</p></presets> gives Home, Door.
                XmlNode data = doc["presets"];
                if (data != null)
                {
                    presetNames = new string[data.ChildNodes.Count];
                    int i = 0;
                    foreach (XmlNode preset in data.ChildNodes)
                        presetNames[i++] = preset.InnerText;
                }
            }
            ptzPanelControlForm.SetPresets(presetNames);
        }

        protected void UpdateIpixControls()
        {
        }

        protected void UpdatePtzControls()
        {
            if (_selectedCamera == null || _selectedCamera.properties == null)
            {
                ptzPanelControlForm.SetPtzControlsEnableStatus(false, false, false);
                ptzPanelControlForm.SetIpixEnabledStatus(false);
                ptzPanelControlForm.EnableDigitalZoomCheckBox = false;
                return;
            }
            // Each axis is enabled when its property is present at all; the stored value itself is
            // not inspected.
            bool panEnabled = _selectedCamera.properties["pan"] != null;
            bool tiltEnabled = _selectedCamera.properties["tilt"] != null;
            bool zoomEnabled = _selectedCamera.properties["zoom"] != null;

            ptzPanelControlForm.SetPtzControlsEnableStatus(panEnabled, tiltEnabled, zoomEnabled);
            // When the ipix property is absent, no ipix call is made here, so the form keeps its
            // previous ipix state.
            if (_selectedCamera.properties["ipix"] != null)
            {
                ptzPanelControlForm.SetIpixEnabledStatus(true);
            }
        }
    }
}
