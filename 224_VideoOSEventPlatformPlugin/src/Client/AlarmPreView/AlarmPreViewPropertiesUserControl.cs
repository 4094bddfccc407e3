/*
 * A properties panel with four check boxes bound to the view item manager's duplicate, source,
 * related and overlay display settings. OnLoad copies the manager's current values into the boxes
 * and only then attaches the CheckedChanged handlers. Because of that order, loading the values
 * does not write them back. Each handler passes its box's new state straight to the manager. Close
 * detaches the handlers.
 */
using System;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    /// <summary>
    /// A user control for configuring the settings for the ViewItem plugin
    /// </summary>
    public partial class AlarmPreViewPropertiesUserControl : PropertiesUserControl
    {
        /// <summary>
        /// Holds the settings this panel reads on load and writes on every check change.
        /// </summary>
        private AlarmPreViewItemManager _viewItemManager;

        /// <summary>
        /// Initialize component
        /// </summary>
        public AlarmPreViewPropertiesUserControl(AlarmPreViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            InitializeComponent();
        }

        /// <summary>
        /// On load read properties
        /// </summary>
        public void OnLoad(object sender, EventArgs e)
        {
            // Set before the handlers are attached, so these assignments do not fire a write back
            // to the manager.
            _showDuplicates.Checked = _viewItemManager.ShowDuplicates;
            _showSource.Checked = _viewItemManager.ShowSource;
            _showRelated.Checked = _viewItemManager.ShowRelated;
            _showOverlay.Checked = _viewItemManager.ShowOverlay;

            // From here on every check change is applied to the manager at once, so it already
            // holds any edits by the time Close runs.
            _showDuplicates.CheckedChanged += _showDuplicates_CheckedChanged;
            _showSource.CheckedChanged += _showSource_CheckedChanged;
            _showRelated.CheckedChanged += _showRelated_CheckedChanged;
            _showOverlay.CheckedChanged += _showOverlay_CheckedChanged;
        }

        /// <summary>
        /// User or programmatically close is called
        /// </summary>
        /// <remarks>
        /// The user has clicked OK - even though Close() also is called when Cancel is pressed
        /// </remarks>
        public override void Close()
        {
            // Handlers are removed after the base close so later changes to the boxes no longer
            // reach the manager.
            base.Close();
            _showDuplicates.CheckedChanged -= _showDuplicates_CheckedChanged;
            _showSource.CheckedChanged -= _showSource_CheckedChanged;
            _showRelated.CheckedChanged -= _showRelated_CheckedChanged;
            _showOverlay.CheckedChanged -= _showOverlay_CheckedChanged;
        }

        private void _showDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the box's current state rather than toggling, so the manager always matches
            // what is shown.
            _viewItemManager.ShowDuplicates = _showDuplicates.Checked;
        }

        private void _showSource_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowSource = _showSource.Checked;
        }

        private void _showRelated_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowRelated = _showRelated.Checked;
        }

        private void _showOverlay_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowOverlay = _showOverlay.Checked;
        }
    }
}
