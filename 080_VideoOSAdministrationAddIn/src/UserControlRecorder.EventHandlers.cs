/*
 * Handles the events of the recorder tree and its tab control in the UserControlRecorder view.
 * When a tree node is renamed in place, the new name is checked, set on the selected device,
 * hardware or recorder, saved, and written back into the tree. The active tab plugin is refreshed
 * before and after that save. Before another node is selected, a dirty tab is offered for saving,
 * and the user can cancel the selection. Live-stream status events update node icons and the
 * action menu, and help requests go to the active tab's help topic.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities;

using VideoOS.Administration.AddIn.Properties;
using Character = VideoOS.Common.Utilities.Character;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// UserControlRecorder user control
    /// </summary>
    public partial class UserControlRecorder : FrameworkUserControl
    {
#region Private methods
        /// <summary>
        /// Handles an in-place rename in the tree. e.Obj picks one of three branches that run the
        /// same steps, and a name equal to the stored one does nothing.
        /// </summary>
        private void treeRecorder_NameChanged(object Sender, NameChangedEventArgs e)
        {
            if (e.Obj is DeviceInfoTree)
            {
                Device selectedDevice = (e.Obj as DeviceInfoTree).Device;
                if (selectedDevice.Name != e.Name)
                {
                    // A name with illegal characters is rejected. The error is shown and the node
                    // text is reset to the stored name, so the tree does not keep the edited text.
                    if (Character.HasIllegalCharacters(e.Name))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MessageBoxIllegalCharacterInName, this);
                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedDevice.ID, selectedDevice.Name);
                    }
                    else
                    {
                        // The new name is set on the model object before any refresh or save, so
                        // the active tab shows it at once. If the save fails, the name is not
                        // rolled back.
                        selectedDevice.Name = e.Name;
                        if (TabControl.ActiveTab != null)
                        {
                            ITabPluginUserControl userControl =
                                TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
                            // In this device branch, a UserControlRecord tab is not refreshed
                            // before the save. The hardware and recorder branches refresh whatever
                            // tab is active.
                            if (!(userControl is UserControlRecord))
                                userControl.RefreshData();
                        }

                        // When SaveChanges(false) returns true, the active tab is refreshed a
                        // second time, after the save.
                        if (base.SaveChanges(false))
                        {
                            if (TabControl.ActiveTab != null)
                                (TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
                        }

                        // The node text is set from the object's Name, which now holds e.Name, so
                        // tree and model match.
                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedDevice.ID, selectedDevice.Name);
                    }
                }
            }
            else if (e.Obj is HardwareInfoTree)
            {
                // A hardware rename follows the device steps, except that the active tab is
                // refreshed before the save whatever control it holds.
                IPHardware selectedService = (e.Obj as HardwareInfoTree).Hardware;
                if (selectedService.Name != e.Name)
                {
                    if (Character.HasIllegalCharacters(e.Name))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MessageBoxIllegalCharacterInName, this);
                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedService.ID, selectedService.Name);
                    }
                    else
                    {
                        selectedService.Name = e.Name;
                        if (TabControl.ActiveTab != null)
                            (TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
                        if (base.SaveChanges(false))
                        {
                            if (TabControl.ActiveTab != null)
                                (TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
                        }

                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedService.ID, selectedService.Name);
                    }
                }
            }
            else if (e.Obj is RecorderInfoTree)
            {
                // A recorder rename repeats the hardware steps for the Recorder object.
                Recorder selectedRecorder = (e.Obj as RecorderInfoTree).Recorder;
                if (selectedRecorder.Name != e.Name)
                {
                    if (Character.HasIllegalCharacters(e.Name))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MessageBoxIllegalCharacterInName, this);
                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedRecorder.ID, selectedRecorder.Name);
                    }
                    else
                    {
                        selectedRecorder.Name = e.Name;
                        if (TabControl.ActiveTab != null)
                            (TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
                        if (base.SaveChanges(false))
                        {
                            if (TabControl.ActiveTab != null)
                                (TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
                        }

                        recorderTreeAndFilter.Tree.UpdateNodeText(selectedRecorder.ID, selectedRecorder.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Check plugin values are Ok by before closing tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeRecorder_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // With no active tab there is nothing to save, so the new selection goes ahead.
            if (TabControl.ActiveTab == null) return;
            ITabPluginUserControl activeTabPluginUserControl =
                TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            // Only a dirty tab plugin leads to a save. SaveChanges reports the user's choice in
            // ButtonPressed, and Cancel stops the selection, so the current node and its unsaved
            // tab stay shown.
            if (activeTabPluginUserControl.IsDirty)
            {
                SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                base.SaveChanges(activeTabPluginUserControl, saveChangesEventArgs);
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        private void TabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // Changing tabs sets the cursor back to the default.
            Cursor = Cursors.Default;
        }
#endregion

#region Streams update

        private void LiveStream_StatusReceivedUI(object sender, LiveStreamStatusEventArgs e)
        {
            try
            {
                // Device icons change only while the control is initialized and active. Any
                // exception from the update is discarded, so a status event never escapes this
                // handler.
                if (State == ControlState.InitializedAndActive)
                    this.recorderTreeAndFilter.Tree.UpdateNodeIcon(e.DeviceID, true, e);
            }
            catch
            {
            }
        }

        private void LiveStream_RecorderStatusReceivedUI(object sender, LiveStreamRecorderStatusEventArgs e)
        {
            try
            {
                try
                {
                    // A recorder status event refreshes the action menu first, then the recorder
                    // node's icon. The flag passed is false here, while the device handler above
                    // passes true.
                    this.UpdateActionMenu();
                    this.recorderTreeAndFilter.Tree.UpdateNodeIcon(e.RecorderId, false, e);
                }
                catch (Exception )
                {
                }
            }
            catch
            {
            }
        }

#endregion

        private void treeRecorder_Enter(object sender, EventArgs e)
        {
            // Entering the tree rebuilds the action menu through UpdateActionMenu.
            UpdateActionMenu();
        }

        private void treeRecorder_Leave(object sender, EventArgs e)
        {
            // Leaving the tree rebuilds the action menu the same way as entering it.
            UpdateActionMenu();
        }


#region HelpSystem
        /// <summary>
        /// Get the help topic for the active tab in the control
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // With no active tab the topic is empty; otherwise its page must hold a
                // TabPluginUserControlRecorder as its first control, or this cast throws.
                if (this.TabControl.ActiveTab == null)
                    return string.Empty;
                TabPluginUserControlRecorder activeControl =
                    (TabPluginUserControlRecorder) this.TabControl.ActiveTab.TabPage.Controls[0];
                // A null topic from the tab becomes an empty string.
                return activeControl.HelpTopic ?? string.Empty;
            }
        }

        /// <summary>
        /// Eventhandler that shows the help topic for the active tab in the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // With no active tab help opens with an empty topic, matching HelpTopic.
            if (this.TabControl.ActiveTab == null)
            {
                CorporateHelp.Instance.ShowHelpTopic("");
                return;
            }
            TabPluginUserControlRecorder activeControl =
                (TabPluginUserControlRecorder) this.TabControl.ActiveTab.TabPage.Controls[0];

            // A null topic opens help with an empty string, the same null-to-empty rule as
            // HelpTopic.
            if (activeControl.HelpTopic == null)
                CorporateHelp.Instance.ShowHelpTopic("");
            else
                CorporateHelp.Instance.ShowHelpTopic(activeControl.HelpTopic);
        }
#endregion

#region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only when disposing is true and the container
            // exists. base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
#endregion
    }
}
