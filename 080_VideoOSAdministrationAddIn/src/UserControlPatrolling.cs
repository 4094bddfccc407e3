/*
 * Lets a user edit the PTZ patrolling profiles of one camera inside an administration tab. A combo
 * box lists the device's profiles. The selected profile's XML definition is parsed into a
 * PatrollingSchema, and its parts are shown as tree nodes: an optional initial transition, one
 * position per preset with an optional transition child, and an optional end position. Selecting a
 * node copies its values into the editors. Before the selection moves, or a structural action
 * runs, SaveNode validates the editors back into the schema, and SaveSettings serializes the
 * schema into the profile and marks the tab dirty. The changeEnabled flag is cleared while code
 * refills controls, so those refills are not counted as user edits. A second group starts and
 * stops manual patrolling on the recorder and shows the PTZ session information that
 * SessionInfoUpdater polls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Management.Common;
using PatrollingEdge = VideoOS.Common.Integration.PatrollingEdge;
using PatrollingSchema = VideoOS.Common.Integration.PatrollingSchema;
using PatrollingTransition = VideoOS.Common.Integration.PatrollingTransition;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// User controls for Camere PTZ Patrolling properties.
    /// </summary>
    public class UserControlPatrolling : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Profile whose DefinitionAsXml is currently loaded into _currentSchema. SaveSettings
        /// writes the schema back into it. It stays null until cboProfile_SelectionChanged loads a
        /// profile.
        /// </summary>
        private VideoOS.Common.Integration.Configuration.PatrollingProfile _currentProfile = null;
        /// <summary>
        /// In-memory schema that the tree nodes point into through DataKey. Editors write into its
        /// objects directly. SaveSettings compares its ToXml output with the profile XML to decide
        /// whether anything changed.
        /// </summary>
        private PatrollingSchema _currentSchema = null;
        /// <summary>
        /// Edge of the most recently selected position, transition or end node, set in
        /// treePatrolling_AfterSelect. It is not replaced when the initial transition node is
        /// selected. SaveNode, btnRemovePreset_Click and btnSelectPreset_Click act on it.
        /// </summary>
        private PatrollingEdge _currentEdge = null;
        /// <summary>
        /// Combo item whose profile is loaded. cboProfile_SelectionChanged puts the combo back to
        /// this item when node validation fails or the user cancels the save prompt.
        /// </summary>
        private Infragistics.Win.ValueListItem _currentSelection;

        /// <summary>
        /// While false, value changes made by code are not reported as edits, because
        /// control_ValueChanged and hScrollBarSpeed_ValueChanged skip SetDirty. In that state
        /// treePatrolling_BeforeActivate also skips validation, and cboProfile_SelectionChanged
        /// skips its save prompt. Methods that refill controls clear it first and set it back to
        /// true at the end.
        /// </summary>
        private bool changeEnabled;
        /// <summary>
        /// Fills GridSessionInfo with session data for the current device. cmdStopPatrolling_Click
        /// reads its LastReceivedSessionInfo to find the manual patrolling profile to stop.
        /// </summary>
        private SessionInfoUpdater _sessionInfoUpdater;

        /// <summary>
        /// Defaults in seconds for new edges, new profiles and reset transitions.
        /// chkCustomTransitions_CheckedChanged also uses the transition values to decide whether a
        /// transition was customized.
        /// </summary>
        const int DEFAULT_WAITTIME_SEC = 5;
        const int DEFAULT_TRANSITIONTIME_SEC = 3;
        const double DEFAULT_TRANSITIONSPEED_SEC = 1.0;

        /// <summary>
        /// Scroll bar units per 1.0 of speed: speed = hScrollBarSpeed.Value / 10000, so 2500 means
        /// 0.25 and 10000 means 1.0.
        /// </summary>
        const int TRANSITIONSPEED_FACTOR = 10000;

        #region Plugin integration

        private Device _device;
        /// <summary>
        /// Tab identifier returned by ID. AcceptControls passes the same value to the active client
        /// profile to check whether this tab is visible.
        /// </summary>
        const string id = "CamerasPTZpatrolling";

        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// Kind of a tree node, stored in the node's Tag. An InitialTransition node holds a
        /// PatrollingTransition in DataKey. Position, Transition and EndPosition nodes hold a
        /// PatrollingEdge. A Transition node is a child that shares its parent position's edge
        /// object.
        /// </summary>
        private enum NodeType
        {
            InitialTransition,
            Position,
            Transition,
            EndPosition
        }

        /// <summary>
        /// The Camera currently being displayed.
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                // Also points the session updater at the new device. The updater must therefore
                // exist before the first assignment, which is why the constructor creates it.
                _device = value;
                _sessionInfoUpdater.Device = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the UserControlPatrolling object.
        /// </summary>
        public UserControlPatrolling()
        {
            InitializeComponent();
            // Starts with transition time 0 and speed 10000, which SetSpeedValueLabel shows as
            // "1.0000" (10000 / 10000 in the "0.0000" format).
            txtTransitionTime.Value = 0;
            hScrollBarSpeed.Value = TRANSITIONSPEED_FACTOR;
            SetSpeedValueLabel();
            // Created here, before anything can set Device, because the Device setter forwards the
            // device to this updater.
            _sessionInfoUpdater = new SessionInfoUpdater(GridSessionInfo);
            // Gives second-level nodes, the transition children, an image index from the tree's
            // image list; Activate assigns that list. chkCustomTransitions_CheckedChanged gives
            // the initial transition node the same index.
            treePatrolling.NodeLevelOverrides[1].NodeAppearance.Image = 45;
        }

        #endregion Plugin integration

        #region ImageServer interaction
        /// <summary>
        /// Check if the object that this plugin works with is supported
        /// </summary>
        public override bool AcceptControls(
            Device[] devices,
            IPHardware[] hardware,
            Recorder[] recorders,
            DeviceGroup[] deviceGroups)
        {
            // Accepts only a selection of exactly one device with no hardware, recorders or
            // groups, and only when the active management client profile shows this tab. Two
            // devices, or a device together with its hardware, return false.
            if (devices != null &&
                hardware == null &&
                recorders == null &&
                deviceGroups == null &&
                StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID) &&
                devices.Length == 1)
            {
                base.AcceptControls(devices, hardware, recorders, deviceGroups);
                // make only 1 object available to the object plugin
                Device = devices[0];
                // The tab needs both PTZ and preset support, because patrolling moves between
                // presets.
                if (_device.SettingUtilities.IsPtzEnabled && _device.SettingUtilities.IsPresetEnabled)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Displays information about the selected object
        /// </summary>
        public override void Activate()
        {
            // Image indices set on node appearances, for example in the constructor, refer to this
            // list, so it is assigned before LoadSettings builds nodes.
            treePatrolling.ImageList = MasterImageList;

            try
            {
                // Loading runs with changeEnabled false so that filling editors and selecting the
                // first profile are not counted as edits. The finally block restores the flag even
                // if loading throws.
                changeEnabled = false;
                LoadSettings();
            }
            finally
            {
                changeEnabled = true;
            }

            // Session polling starts only after the settings are loaded. Deactivate tells the
            // updater to stop.
            _sessionInfoUpdater.Start();
        }

        /// <summary>
        /// Clears information shown about the selected object
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            // Deactivates the session updater so the grid is no longer filled while the tab is
            // hidden.
            _sessionInfoUpdater.Deactivate();
        }

        /// <summary>
        /// Gets that data from the database.  Bind the data structures from the database with the controls.
        /// </summary>
        private void LoadSettings()
        {
            changeEnabled = false;
            // Clears the combo, the tree and the editors before reloading, so a RefreshData call
            // drops the state of the previous load.
            cboProfile.Items.Clear();
            treePatrolling.Nodes.Clear();
            changeEnabled = false;
            txtPresetKey.Text = string.Empty;
            txtWaitTime.Value = null;
            txtTransitionTime.Value = null;
            hScrollBarSpeed.Value = TRANSITIONSPEED_FACTOR;
            SetSpeedValueLabel();
            
            // Lists only this device's profiles whose data row is not Detached.
            foreach (VideoOS.Common.Integration.Configuration.PatrollingProfile profile in ConfigurationManager.PatrollingProfiles.Values)
            {
                if (profile.DataRow.RowState != System.Data.DataRowState.Detached && profile.IDDevice == _device.ID)
                {
                    cboProfile.Items.Add(profile, profile.Name);
                }
            }
            // A camera without profiles has no index 0, so nothing is selected then.
            if (cboProfile.Items.Count > 0)
            {
                // Setting SelectedIndex raises cboProfile_SelectionChanged, which builds the tree.
                // changeEnabled is false at this point, so no save prompt appears.
                cboProfile.SelectedIndex = 0;
            }

            UpdateButtons();

            changeEnabled = true;

            // The transition speed might not be supported on some of the drivers, so we
            // hide the control in these cases.
            bool showSpeed = false;

            // Show transition speed if the configuration is intialized.
            DevicePresetConfiguration pc = _device.SettingUtilities.PresetConfiguration;
            // Speed controls appear when either absolute or internal presets report speed support;
            // for example, internal presets with speed support alone are enough. They stay hidden
            // when there is no preset configuration.
            if (pc != null)
            {
                if (pc.HasAbsolutePresets && pc.Absolute.SpeedSupport)
                {
                    showSpeed = true;
                }

                if (pc.HasInternalPresets && pc.Internal.SpeedSupport)
                {
                    showSpeed = true;
                }
            }

            lblSpeed.Visible = showSpeed;
            hScrollBarSpeed.Visible = showSpeed;
            lblSpeedValue.Visible = showSpeed;

            bool showManualPatrolling = false;
            if (!DesignMode)
            {
                // Start and stop buttons depend on the "ExtendedPtz" license. The designer has no
                // application, so the check is skipped there and the buttons stay hidden.
                showManualPatrolling = StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz");
            }
 
            cmdStopPatrolling.Visible = showManualPatrolling;
            cmdStartPatrolling.Visible = showManualPatrolling;

            if (!showManualPatrolling)
            {
                // Without manual patrolling the group box is cut to 15 pixels below the session
                // grid, removing the space the buttons used.
                manualPatrollingGroupBox.Height = GridSessionInfo.Bottom + 15;
                // The Reserved column is hidden and its width added to the User column. The
                // visibility check makes this happen once, so repeated LoadSettings calls do not
                // keep widening the User column.
                if (GridSessionInfo.Columns[colReserved.Name].Visible)
                {
                    GridSessionInfo.Columns[colUser.Name].Width = GridSessionInfo.Columns[colUser.Name].Width + colReserved.Width;
                    GridSessionInfo.Columns[colReserved.Name].Visible = showManualPatrolling;
                }
            }
        }

        private void SaveSettings()
        {
            // Nothing is written when no profile is selected, for example when the device has
            // none.
            if (cboProfile.SelectedItem != null)
            {
                // Compares serialized XML so that selecting a node without editing it does not
                // mark the tab dirty.
                if (_currentProfile.DefinitionAsXml != _currentSchema.ToXml())
                {
                    _currentProfile.DefinitionAsXml = _currentSchema.ToXml();
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Validates the values in the current node.
        /// </summary>
        /// <returns>true if the the values in the current node are valid; otherwise false.</returns>
        private bool SaveNode()
        {
            // With no selected node there is nothing to validate, so the result is true.
            return treePatrolling.SelectedNodes.Count <= 0 || SaveNode(treePatrolling.SelectedNodes[0]);
        }

        /// <summary>
        /// Validates the values in the specified node.
        /// </summary>
        /// <param name="currentNode">The node to validate.</param>
        /// <returns>true if the the values in the specified node are valid; otherwise false.</returns>
        private bool SaveNode(UltraTreeNode currentNode)
        {
            // The node's Tag decides where the editor values go. Each failing branch returns false
            // before SaveSettings runs.
            switch ((NodeType)currentNode.Tag)
            {
                case NodeType.InitialTransition:
                    // The initial transition object is taken from the selected node's DataKey,
                    // which is the schema's InitialTransition.
                    PatrollingTransition transition = (PatrollingTransition)treePatrolling.SelectedNodes[0].DataKey;


                    if (!ValidateAndSavePatrollingTransition(transition))
                    {
                        return false;
                    }

                    _currentSchema.InitialTransition = transition;
                    break;

                case NodeType.Position:
                case NodeType.Transition:

                    if (!ValidateAndSavePatrollingEdge(_currentEdge))
                    {
                        return false;
                    }

                    // Edges is indexed by Order, so an edge's Order must equal its list position.
                    // The move and remove handlers keep that rule.
                    _currentSchema.Edges[_currentEdge.Order] = _currentEdge;
                    break;

                case NodeType.EndPosition:
                    if (!ValidateAndSavePatrollingEdge(_currentEdge))
                    {
                        return false;
                    }

                    // The end position is stored separately from Edges, and its Order is -1.
                    _currentSchema.EndPosition = _currentEdge;
                    break;
            }

            // The schema is serialized into the profile only after the node's values passed
            // validation.
            SaveSettings();
            return true;
        }

        /// <summary>
        /// Validates the values specified for the patrolling node.
        /// </summary>
        /// <param name="edge">The edge to validate.</param>
        /// <returns>true if the the values in the specified node are valid; otherwise false.</returns>
        private bool ValidateAndSavePatrollingEdge(PatrollingEdge edge)
        {
            // The preset key comes from the read-only key field that treePatrolling_AfterSelect or
            // btnSelectPreset_Click filled. It is written before validation, so it is stored even
            // when the wait time is rejected.
            edge.StartPosition.Preset.Key = txtPresetKey.Text;

            try
            {
                // The editor allows null, so an empty field is reported as an invalid wait time.
                if (txtWaitTime.Value == null)
                {
                    throw new ArgumentException("Wait time must be specified", "edge");
                }
                // Whole seconds from the editor: a value of 5 becomes a 5-second TimeSpan.
                edge.StartPosition.WaitTime = TimeSpan.FromSeconds((int)txtWaitTime.Value);
                if (edge.StartPosition.WaitTime.Ticks < 0)
                {
                    throw new ArgumentException("Wait time must be greater than zero", "edge");
                }
            }
            catch (ArgumentException)
            {
                // Both ArgumentExceptions thrown above are caught here. The user sees a warning
                // and the wait time field is focused and selected for correction. Returning false
                // blocks the selection change or save that called this.
                Utils.ShowMessageAsWarning(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPatrollingWaitTimeError,
                    this);
                txtWaitTime.Focus();
                txtWaitTime.SelectAll();
                return false;
            }

            // The transition part of the edge is checked only after the wait time passed.
            return ValidateAndSavePatrollingTransition(edge.Transition);
        }

        /// <summary>
        /// Validates the values specified for the transition node.
        /// </summary>
        /// <param name="transition">The transition to validate.</param>
        /// <returns>true if the the values in the specified node are valid; otherwise false.</returns>
        private bool ValidateAndSavePatrollingTransition(PatrollingTransition transition)
        {
            try
            {
                if (txtTransitionTime.Value == null)
                {
                    throw new ArgumentException("Expected transition time must be specified.", "transition");
                }
                // A value of 3 becomes a 3-second expected transition time. An empty field is
                // rejected above with the same warning.
                transition.ExpectedTransitionTime = TimeSpan.FromSeconds((int)txtTransitionTime.Value);
                if (transition.ExpectedTransitionTime.Ticks < 0)
                {
                    throw new ArgumentException("Expected transition time must be greater than zero.", "transition");
                }
            }
            catch (ArgumentException)
            {
                Utils.ShowMessageAsWarning(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPatrollingTransitionTimeError,
                    this);
                txtTransitionTime.Focus();
                txtTransitionTime.SelectAll();
                return false;
            }

            try
            {
                // Converts scroll units to speed, for example 7500 / 10000 = 0.75.
                transition.PanSpeed = Convert.ToDouble(hScrollBarSpeed.Value) / TRANSITIONSPEED_FACTOR;
                // The designer gives the scroll bar Minimum 1, Maximum 10099 and LargeChange 100.
                // User scrolling therefore reaches 1 to 10000 (10099 - 100 + 1), that is 0.0001 to
                // 1.0, which lies inside this range.
                if (transition.PanSpeed < 0 || transition.PanSpeed > 1)
                {
                    throw new ArgumentException("Pan speed must be between greater than 0 and lower than 1.", "transition");
                }

                // One slider drives all three axes, so tilt and zoom always get the pan value.
                transition.TiltSpeed = transition.PanSpeed;
                transition.ZoomSpeed = transition.PanSpeed;
            }
            catch (ArgumentException)
            {
                Utils.ShowMessageAsWarning(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPatrollingSpeedError,
                    this);

                // On a speed error focus moves to the slider; there is no text to select.
                hScrollBarSpeed.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the current selection
        /// </summary>
        /// <returns>true if the nodes are OK otherwise false.</returns>
        public override bool ValidateAndSave()
        {
            // Host hook run before saving. Only the selected node's editors can hold values not
            // yet copied into the schema, so only that node is validated.
            if (treePatrolling.SelectedNodes.Count > 0)
            {
                if (!SaveNode(treePatrolling.SelectedNodes[0]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Allow Save and Undo changes.
        /// </summary>
        public override void RefreshData()
        {
            // Rebuilds the combo and tree from the configuration manager's profiles, dropping any
            // unsaved editor state.
            LoadSettings();
        }
        #endregion ImageServer interaction

        #region User interface controlling methods

        private void UpdateButtons()
        {
            // Cleared so the editor resets in the else branch do not mark the tab dirty. The
            // method sets changeEnabled to true at the end whatever its value was on entry.
            changeEnabled = false;

            // Node texts are refreshed first because moves and additions change which preset each
            // transition leads to.
            UpdateNodeTexts();
            btnAddPreset.Enabled = cboProfile.Items.Count > 0 && cboProfile.SelectedItem != null;
            // Remove needs exactly one selected node. The branches below disable it again for
            // initial transition, transition and end nodes, so only position nodes can be removed.
            btnRemovePreset.Enabled = treePatrolling.SelectedNodes.Count == 1;
            chkCustomTransitions.Enabled = treePatrolling.Nodes.Count > 0;
            chkGotoPreset.Enabled = treePatrolling.Nodes.Count > 0;
            // Rename, delete and start patrolling all need a selected profile.
            btnRenameProfile.Enabled = 
                btnDeleteProfile.Enabled =
                cmdStartPatrolling.Enabled =
                cboProfile.Items.Count > 0 && cboProfile.SelectedItem != null;

            if (treePatrolling.SelectedNodes.Count == 1)
            {
                // A selected transition child resolves to its parent position, so the move buttons
                // act on the position that owns it.
                UltraTreeNode node = treePatrolling.SelectedNodes[0].Parent != null ? treePatrolling.SelectedNodes[0].Parent : treePatrolling.SelectedNodes[0];
                // Moving is allowed only for position or transition nodes. Up is disabled for the
                // first preset and down for the last, so an edge never moves past either end.
                btnMoveUp.Enabled = ((NodeType)node.Tag == NodeType.Position || (NodeType)node.Tag == NodeType.Transition)
                    && (PatrollingEdge)node.DataKey != FirstPresetEdge;
                btnMoveDown.Enabled = ((NodeType)node.Tag == NodeType.Position || (NodeType)node.Tag == NodeType.Transition)
                    && (PatrollingEdge)node.DataKey != LastPresetEdge;

                if ((NodeType)treePatrolling.SelectedNodes[0].Tag == NodeType.InitialTransition)
                {
                    // Initial transition: only the transition group is editable and the node
                    // cannot be removed.
                    groupStartPosition.Enabled = false;
                    groupTransition.Enabled = true;
                    btnRemovePreset.Enabled = false;
                }
                else if ((NodeType)treePatrolling.SelectedNodes[0].Tag == NodeType.Position)
                {
                    // Enable the wait time and hide the transition time.
                    groupStartPosition.Enabled = true;
                    groupTransition.Enabled = false;
                    txtWaitTime.Enabled = true;
                }
                else if ((NodeType)treePatrolling.SelectedNodes[0].Tag == NodeType.Transition)
                {
                    // Display the transition time and hide the wait time.
                    groupStartPosition.Enabled = false;
                    groupTransition.Enabled = true;
                    btnRemovePreset.Enabled = false;
                }
                else if ((NodeType)treePatrolling.SelectedNodes[0].Tag == NodeType.EndPosition)
                {
                    // End position: the preset can be changed, but the wait time stays disabled
                    // because the end edge is created with zero wait. Its transition group stays
                    // enabled.
                    groupStartPosition.Enabled = true;
                    txtWaitTime.Enabled = false;
                    groupTransition.Enabled = true;
                    btnRemovePreset.Enabled = false;
                }
            }
            else
            {
                // With no single selection, both groups are disabled and the editors are emptied,
                // with the speed reset to 1.0.
                btnMoveUp.Enabled = btnMoveDown.Enabled = false;
                groupStartPosition.Enabled = groupTransition.Enabled = false;
                txtPresetKey.Text = string.Empty;
                txtWaitTime.Value = null;
                txtTransitionTime.Value = null;
                hScrollBarSpeed.Value = TRANSITIONSPEED_FACTOR;
                SetSpeedValueLabel();
            }

            changeEnabled = true;
        }

        private string GetNodeText(PatrollingEdge edge)
        {
            if (edge.Order == -1)
            {
                return GetNodeText(treePatrolling.Nodes[treePatrolling.Nodes.Count - 1]);
            }

            return GetNodeText(treePatrolling.Nodes[edge.Order]);
        }

        private string GetNodeText(UltraTreeNode node)
        {
            // Builds a node's label from resource formats filled with preset names looked up
            // through ResolvePresetName.
            NodeType nt = (NodeType)node.Tag;

            if (nt == NodeType.InitialTransition)
            {
                return AddInResources.PatrollingInitialTransition;
            }

            if (nt == NodeType.EndPosition)
            {
                // End position text holds the name of the end preset.
                return string.Format(CultureInfo.CurrentCulture, AddInResources.PatrollingEndPosition, ResolvePresetName(((PatrollingEdge)node.DataKey).StartPosition.Preset.Key));
            }

            PatrollingEdge pe = (PatrollingEdge)node.DataKey;
            switch (nt)
            {
                case NodeType.Position:
                    return string.Format(CultureInfo.CurrentCulture, AddInResources.PatrollingPosition, ResolvePresetName(pe.StartPosition.Preset.Key));
                case NodeType.Transition:
                    // A transition reads from its parent's preset to the next preset in patrol
                    // order. With presets A, B and C, B's transition names B and C, and C's wraps
                    // around to name C and A.
                    return string.Format(CultureInfo.CurrentCulture, AddInResources.PatrollingTransistion, ResolvePresetName(((PatrollingEdge)node.Parent.DataKey).StartPosition.Preset.Key),
                        ResolvePresetName(GetNextPresetEdge(node).StartPosition.Preset.Key));
                default:
                    // Any other tag value is treated as an error.
                    throw new CorporateApplicationException("Unknown error occurred");
            }
        }

        private string ResolvePresetName(string key)
        {
            // Looks up the device preset by key and returns its display name.
            return _device.Presets[key].Name;
        }

        private int NumberOfPresets
        {
            get
            {
                // Counts schema edges, not tree nodes, so the initial transition and end position
                // are excluded. A new edge given this value as its Order lands at the end of
                // Edges.
                return _currentSchema.Edges.Count;
            }
        }

        private UltraTreeNode FirstPreset
        {
            get
            {
                UltraTreeNode node = null;
                // Skips a leading initial transition node. It returns null when index 0 is neither
                // an initial transition nor a position, and it expects a non-empty tree because it
                // reads Nodes[0].
                if ((NodeType)treePatrolling.Nodes[0].Tag == NodeType.InitialTransition)
                {
                    node = treePatrolling.Nodes[1];
                }
                else if ((NodeType)treePatrolling.Nodes[0].Tag == NodeType.Position)
                {
                    node = treePatrolling.Nodes[0];
                }

                return node;
            }
        }

        private PatrollingEdge FirstPresetEdge
        {
            get
            {
                return (PatrollingEdge)FirstPreset.DataKey;
            }
        }

        private UltraTreeNode LastPreset
        {
            get
            {
                UltraTreeNode node = null;
                // Skips a trailing end position node. It returns null when the last node is
                // neither an end position nor a position.
                if ((NodeType)treePatrolling.Nodes[treePatrolling.Nodes.Count - 1].Tag == NodeType.EndPosition)
                {
                    node = treePatrolling.Nodes[treePatrolling.Nodes.Count - 2];
                }
                else if ((NodeType)treePatrolling.Nodes[treePatrolling.Nodes.Count - 1].Tag == NodeType.Position)
                {
                    node = treePatrolling.Nodes[treePatrolling.Nodes.Count - 1];
                }
                return node;
            }
        }

        private PatrollingEdge LastPresetEdge
        {
            get
            {
                // A last preset node without a DataKey gives null instead of an edge.
                if (LastPreset.DataKey == null)
                {
                    return null;
                }
                return (PatrollingEdge)LastPreset.DataKey;
            }
        }

        private UltraTreeNode GetNextPreset(UltraTreeNode node)
        {
            UltraTreeNode retNode = null;

            // A transition child is resolved to its parent position before looking for the next
            // sibling.
            if ((NodeType)node.Tag == NodeType.Transition)
            {
                node = node.Parent;
            }

            // The next sibling is used unless it is the end position. The last node also wraps, so
            // with A, B, C and an end node E, the next of C is A, not E.
            if (node.Index < treePatrolling.Nodes.Count - 1)
            {
                if ((NodeType)treePatrolling.Nodes[node.Index + 1].Tag == NodeType.EndPosition)
                {
                    retNode = FirstPreset;
                }
                else
                {
                    retNode = treePatrolling.Nodes[node.Index + 1];
                }
            }
            else
            {
                retNode = FirstPreset;
            }

            return retNode;
        }

        private PatrollingEdge GetNextPresetEdge(UltraTreeNode node)
        {
            // Edge of the next preset in patrol order, used for the "to" part of transition texts.
            return (PatrollingEdge)GetNextPreset(node).DataKey;
        }

        /// <summary>
        /// Updates the node texts to match the settings.
        /// </summary>
        private void UpdateNodeTexts()
        {
            //Optimize the time it takes to painting the preset tree
            try
            {
                // BeginUpdate suspends painting while every label changes. The finally block
                // always calls EndUpdate, even if a preset lookup throws, and then Update
                // repaints.
                treePatrolling.BeginUpdate();

                foreach (var node in treePatrolling.Nodes)
                {
                    NodeType nt = (NodeType)node.Tag;

                    // Initial transition and end position labels do not depend on neighbours, so
                    // only positions and their transitions are relabelled.
                    if (nt == NodeType.InitialTransition || nt == NodeType.EndPosition)
                        continue;
                    node.Text = GetNodeText(node);
                    // A position has at most one child, its transition. That child is labelled
                    // with TransitionNodeTextFormat, from its own preset to the next preset.
                    if (node.HasNodes)
                        node.Nodes[0].Text = string.Format(
                            CultureInfo.CurrentCulture,
                            UserControlPatrollingResources.TransitionNodeTextFormat,
                            ResolvePresetName(((PatrollingEdge)node.DataKey).StartPosition.Preset.Key),
                            ResolvePresetName(GetNextPresetEdge(node).StartPosition.Preset.Key));
                }
            }
            finally
            {
                treePatrolling.EndUpdate();
                treePatrolling.Update();
            }
        }

        private RecorderPlugin GetPlugin(Guid pluginId)
        {
            foreach (RecorderPlugin plugin in ConfigurationManager.RecorderPlugins.Values)
            {
                if (plugin.ID == pluginId)
                {
                    return plugin;
                }
            }

            throw new TabPluginApplicationException("Saved plugin does not exist");
        }

        /// <summary>
        /// Loads the selected patrolling profile into the tree.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Data for the event.</param>
        private void cboProfile_SelectionChanged(object sender, EventArgs e)
        {
            // With a profile loaded and unsaved changes, a selection equal to _currentSelection
            // means the combo was just put back, so nothing more is done. Otherwise the selected
            // node is validated first, and on failure the combo reverts to the loaded profile.
            if (_currentProfile != null && IsDirty)
            {
                if (cboProfile.SelectedItem == _currentSelection)
                {
                    return;
                }

                if (!SaveNode())
                {
                    cboProfile.SelectedItem = _currentSelection;
                    return;
                }
            }

            // The prompt appears only when changeEnabled is true, so loads driven by code, such as
            // LoadSettings or profile deletion, never ask.
            if (IsDirty && changeEnabled)
            {
                string[] options = new[]
                                       {
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionSave,
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionUndo,
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionCancel
                                       };

                int result = Utils.ShowMessage(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPatrollingSaveChangesQuestion,
                    options,
                    ExceptionDialogDefaultButton.Button1,
                    MessageBoxIcon.Question,
                    this);

                // The result is the index of the chosen option: 0 Save, 1 Undo, anything else
                // Cancel.
                if (result == 0)
                {
                    // Save
                    base.SaveChanges();
                }
                else if (result == 1)
                {
                    // Undo
                    int current = cboProfile.SelectedIndex;
                    // Undo may rebuild the combo, so the index the user picked is restored
                    // afterwards.
                    UndoChanges(this, new UndoChangesEventArgs(false));
                    cboProfile.SelectedIndex = current;
                }
                else
                {
                    // Cancel
                    cboProfile.SelectedItem = _currentSelection;
                    return;
                }
            }

            // An empty combo, or a removed item, leaves nothing to load.
            if (cboProfile.SelectedItem == null)
            {
                return;
            }

            _currentSelection = cboProfile.SelectedItem;
            _currentProfile = (VideoOS.Common.Integration.Configuration.PatrollingProfile)cboProfile.SelectedItem.DataValue;
            // The schema is created with the profile's ID before the XML is loaded. Its Id
            // therefore equals the profile ID, which cmdStartPatrolling_Click sends to the
            // recorder.
            _currentSchema = new PatrollingSchema(_currentProfile.ID);
            _currentSchema.LoadXml(_currentProfile.DefinitionAsXml);

            treePatrolling.Nodes.Clear();

            // One position node is created per edge, in Edges order. An edge is skipped when the
            // device returns no preset for its key.
            foreach (PatrollingEdge edge in _currentSchema.Edges)
            {
                UltraTreeNode positionNode = new UltraTreeNode();
                positionNode.Tag = NodeType.Position;
                positionNode.DataKey = edge;

                PtzPreset preset = Device.Presets[edge.StartPosition.Preset.Key];
                if (preset != null)
                {
                    // The icon depends on whether the preset is locked. btnAddPreset_Click,
                    // chkGotoPreset_BeforeCheckStateChanged and btnSelectPreset_Click use the same
                    // rule.
                    if (preset.Locked)
                    {
                        positionNode.LeftImages.Add(MasterImageList.Images[157]);
                    }
                    else
                    {
                        positionNode.LeftImages.Add(MasterImageList.Images[44]);
                    }
                    treePatrolling.Nodes.Add(positionNode);
                    positionNode.Text = GetNodeText(positionNode);
                }
            }

            // The end position node is appended after all positions, so it is always last, and the
            // checkbox is set to match.
            if (_currentSchema.HasEndPosition)
            {
                string endPositionFormat = AddInResources.PatrollingEndPosition;
                UltraTreeNode endPositionNode = new UltraTreeNode();
                endPositionNode.Tag = NodeType.EndPosition;
                endPositionNode.DataKey = _currentSchema.EndPosition;
                endPositionNode.Text = string.Format(
                    CultureInfo.CurrentCulture,
                    endPositionFormat,
                    ResolvePresetName(_currentSchema.EndPosition.StartPosition.Preset.Key));

                if (Device.Presets[_currentSchema.EndPosition.StartPosition.Preset.Key].Locked)
                {
                    endPositionNode.LeftImages.Add(MasterImageList.Images[157]);
                }
                else
                {
                    endPositionNode.LeftImages.Add(MasterImageList.Images[44]);
                }
                treePatrolling.Nodes.Add(endPositionNode);
                chkGotoPreset.Checked = true;
            }
            else
            {
                chkGotoPreset.Checked = false;
            }

            chkCustomTransitions.Checked = _currentSchema.ShowCustomizeTransitions;
            // The handler is called directly so that transition nodes are built for the new tree
            // even when Checked did not change. The null sender makes the unchecked branch return
            // at the first position node without prompting.
            chkCustomTransitions_CheckedChanged(null, null);

            if (treePatrolling.Nodes.Count > 0)
            {
                // Selecting the first node raises treePatrolling_AfterSelect, which fills the
                // editors.
                treePatrolling.Nodes[0].Selected = true;
            }

            UpdateButtons();
        }

        private void cboProfile_Validating(object sender, CancelEventArgs e)
        {
        }

        private void cboProfile_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Monitor when the user selects a different node in the tree.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Data for the event.</param>
        private void treePatrolling_BeforeActivate(object sender, CancelableNodeEventArgs e)
        {
            // Validation is skipped while code is changing the tree, and also when nothing is
            // dirty or nothing is selected.
            if (!changeEnabled)
            {
                return;
            }

            if (!IsDirty)
            {
                return;
            }

            if (treePatrolling.SelectedNodes.Count == 0)
            {
                return;
            }

            if (!SaveNode(treePatrolling.SelectedNodes[0]))
            {
                // Cancelling keeps the invalid node active so the user can correct the field that
                // was just focused.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Monitor when the user selects a different node in the tree.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Data for the event.</param>
        private void treePatrolling_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // Filling the editors from the node must not mark the tab dirty.
                changeEnabled = false;

                if (e.NewSelections.Count > 0)
                {
                    // The initial transition has no preset or wait time, so the key is cleared and
                    // the wait time shows 0.
                    if (e.NewSelections[0].DataKey is PatrollingTransition)
                    {
                        PatrollingTransition transition = (PatrollingTransition)e.NewSelections[0].DataKey;

                        txtPresetKey.Text = string.Empty;
                        txtWaitTime.Value = 0;
                        txtTransitionTime.Value = transition.ExpectedTransitionTime.TotalSeconds;
                        // The stored speed is turned back into scroll units and clamped to
                        // 1..10000. PanSpeed 0.25 becomes 2500, 0 becomes 1, and 1.5 (15000)
                        // becomes 10000.
                        hScrollBarSpeed.Value = Math.Max(1, Math.Min(Convert.ToInt32(transition.PanSpeed * TRANSITIONSPEED_FACTOR), TRANSITIONSPEED_FACTOR));
                        SetSpeedValueLabel();
                    }
                    else if (e.NewSelections[0].DataKey is PatrollingEdge)
                    {
                        // Position, transition and end nodes all hold an edge. Selecting one makes
                        // it the edge that later saves and removals act on.
                        _currentEdge = (PatrollingEdge)e.NewSelections[0].DataKey;
                        txtPresetKey.Text = _currentEdge.StartPosition.Preset.Key;
                        txtWaitTime.Value = _currentEdge.StartPosition.WaitTime.TotalSeconds;
                        txtTransitionTime.Value = _currentEdge.Transition.ExpectedTransitionTime.TotalSeconds;
                        hScrollBarSpeed.Value = Math.Max(1, Math.Min(Convert.ToInt32(_currentEdge.Transition.PanSpeed * TRANSITIONSPEED_FACTOR), TRANSITIONSPEED_FACTOR));
                        SetSpeedValueLabel();
                    }

                    // Enables the groups that fit the selected node kind.
                    UpdateButtons();
                }
            }
            finally
            {
                changeEnabled = true;
            }
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // The current node must be valid before anything is reordered.
            if (!SaveNode())
            {
                return;
            }

            UltraTreeNode node = null;
            // This block of code makes sure that either the node selected is
            // a position node or the parent of the node (if it is the end
            // position node).
            if (treePatrolling.SelectedNodes[0].Parent != null)
            {
                node = treePatrolling.SelectedNodes[0].Parent;
            }
            else
            {
                node = treePatrolling.SelectedNodes[0];
            }

            // Index 0 cannot move up.
            if (node.Index == 0)
            {
                return;
            }

            // Moves the tree node one place up and keeps it selected.
            node.Reposition(treePatrolling.Nodes, node.Index - 1);
            node.Selected = true;

            // With the moved edge at Order 2, actualIndex is 1. Reverse(1, 2) swaps Edges[1] and
            // Edges[2], the moved edge's Order drops to 1 and the other edge's rises to 2, keeping
            // Order equal to list position.
            int actualIndex = ((PatrollingEdge)node.DataKey).Order - 1;

            if (actualIndex >= 0)
            {
                _currentSchema.Edges.Reverse(actualIndex, 2);
                ((PatrollingEdge)_currentSchema.Edges[actualIndex]).Order--;
                ((PatrollingEdge)_currentSchema.Edges[actualIndex + 1]).Order++;

                UpdateNodeTexts();
                SetDirty();
                UpdateButtons();
                // Focus returns to the tree so the keyboard keeps working on the moved node.
                node.Control.Focus();
            }
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            if (!SaveNode())
            {
                return;
            }

            UltraTreeNode node = null;
            // This block of code makes sure that either the node selected is
            // a position node or the parent of the node (if it is the end
            // position node).
            if (treePatrolling.SelectedNodes[0].Parent != null)
            {
                node = treePatrolling.SelectedNodes[0].Parent;
            }
            else
            {
                node = treePatrolling.SelectedNodes[0];
            }

            // Moves the tree node one place down and keeps it selected.
            node.Reposition(treePatrolling.Nodes, node.Index + 1);
            node.Selected = true;

            // With the moved edge at Order 1, actualIndex is 2. Reverse(1, 2) swaps Edges[1] and
            // Edges[2], the moved edge now at index 2 gets Order 2 and the other edge gets Order
            // 1.
            int actualIndex = ((PatrollingEdge)node.DataKey).Order + 1;

            _currentSchema.Edges.Reverse(actualIndex - 1, 2);
            ((PatrollingEdge)_currentSchema.Edges[actualIndex]).Order++;
            ((PatrollingEdge)_currentSchema.Edges[actualIndex - 1]).Order--;

            UpdateNodeTexts();
            SetDirty();
            UpdateButtons();
            node.Control.Focus();
        }

        private void btnAddPreset_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            // The selected node must be valid before new presets are added.
            if (!SaveNode())
            {
                return;
            }

            using (DialogPreset presets = new DialogPreset(_device, MasterImageList, true))
            {
                if (presets.ShowDialog() == DialogResult.OK)
                {
                    // Each preset chosen in the dialog becomes a new edge with the default wait,
                    // transition time and speed.
                    foreach (PtzPreset preset in presets.SelectedPresets)
                    {
                        PatrollingEdge edge = new PatrollingEdge();
                        edge.StartPosition.Preset.Key = preset.Id.ToString();
                        edge.StartPosition.WaitTime = TimeSpan.FromSeconds(DEFAULT_WAITTIME_SEC);
                        edge.Transition.ExpectedTransitionTime = TimeSpan.FromSeconds(DEFAULT_TRANSITIONTIME_SEC);
                        edge.Transition.PanSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                        edge.Transition.TiltSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                        edge.Transition.ZoomSpeed = DEFAULT_TRANSITIONSPEED_SEC;

                        // Order is set to NumberOfPresets before the edge is added. With 3 edges
                        // the new Order is 3, and after Edges.Add the edge sits at Edges[3].
                        UltraTreeNode newPositionNode = new UltraTreeNode();
                        newPositionNode.Tag = NodeType.Position;
                        newPositionNode.DataKey = edge;
                        newPositionNode.Selected = true;

                        // Insert the new preset 
                        edge.Order = NumberOfPresets;
                        if (Device.Presets[edge.StartPosition.Preset.Key].Locked)
                        {
                            newPositionNode.LeftImages.Add(MasterImageList.Images[157]);
                        }
                        else
                        {
                            newPositionNode.LeftImages.Add(MasterImageList.Images[44]);
                        }

                        // if there are any nodes and the last one is end position then append before that
                        if ((treePatrolling.Nodes.Count > 0) && ((NodeType)treePatrolling.Nodes[treePatrolling.Nodes.Count - 1].Tag == NodeType.EndPosition))
                        {
                            // When an end position exists, the new preset is inserted before it so
                            // the end node stays last.
                            treePatrolling.Nodes.Insert(treePatrolling.Nodes.Count - 1, newPositionNode);
                        }
                        else
                        {
                            treePatrolling.Nodes.Add(newPositionNode);
                        }
                        newPositionNode.Text = GetNodeText(newPositionNode);

                        _currentSchema.Edges.Add(edge);

                        // With custom transitions shown, the new position gets its own transition
                        // child sharing its edge.
                        if (chkCustomTransitions.Checked)
                        {
                            UltraTreeNode newTransitionNode = new UltraTreeNode();
                            newTransitionNode.Tag = NodeType.Transition;
                            newTransitionNode.DataKey = newPositionNode.DataKey;
                            newPositionNode.Nodes.Add(newTransitionNode);
                            newTransitionNode.Text = GetNodeText(newTransitionNode);

                            // Update transition node text 
                            if (treePatrolling.Nodes.Count > 1)
                            {
                                // The preceding position's transition now leads to the new preset,
                                // so its label is rebuilt. With A and B followed by new C, B's
                                // transition changes from naming A to naming C.
                                UltraTreeNode lastNode = treePatrolling.Nodes[newPositionNode.Index - 1];
                                if (lastNode.Nodes.Count > 0)
                                {
                                    UltraTreeNode lastTransitionNode = lastNode.Nodes[0];
                                    lastTransitionNode.Text = GetNodeText(lastTransitionNode);
                                }
                            }
                        }

                        newPositionNode.Expanded = true;
                    }
                    // The schema is serialized once, after all selected presets were added.
                    SaveSettings();
                    SetDirty();
                }
            }

            UpdateButtons();
        }

        private void btnRemovePreset_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            changeEnabled = false;
            // Removing the only preset first unchecks both boxes. Their handlers remove the
            // transition nodes, the initial transition and the end position before the preset
            // itself goes.
            if (NumberOfPresets == 1)
            {
                chkCustomTransitions.Checked = false;
                chkGotoPreset.Checked = false;
            }

            UltraTreeNode selectedNode = treePatrolling.SelectedNodes[0];
            // A selected transition child resolves to its parent position.
            if (selectedNode.Parent != null)
            {
                selectedNode = treePatrolling.SelectedNodes[0].Parent;
            }

            int nodeIndex = selectedNode.Index;
            // The schema entry removed is _currentEdge, the edge of the last selected node.
            _currentSchema.Edges.Remove(_currentEdge);
            // You can't remove a transition node from the UI. So no worries there.
            int firstIndex = selectedNode.Index;

            changeEnabled = false;
            treePatrolling.Nodes.Remove(selectedNode);

            // Update the order of the following presets.
            if (treePatrolling.Nodes.Count > 0)
            {
                // The following presets shift up one place, so their Order drops by one. With
                // Orders 0, 1, 2, 3 and 1 removed, the rest become 0, 1, 2.
                for (int ii = firstIndex; ii <= LastPreset.Index; ii++)
                {
                    UltraTreeNode node = treePatrolling.Nodes[ii];
                    ((PatrollingEdge)node.DataKey).Order--;
                    node.Text = GetNodeText(node);
                }
            }

            // Update transition node text if any.
            // Check the selected preset edge order is greater or equal to 1 
            // to make sure it is not the end preset node.
            if (chkCustomTransitions.Checked && treePatrolling.Nodes.Count > 0)
            {
                // With custom transitions shown, index 0 holds the initial transition node, so
                // tree index k holds the preset of Order k-1. Nodes[removed Order] is the preset
                // just before the removed one, and its transition now points elsewhere. Removing
                // Order 0 instead changes the last preset's wrap-around target.
                if (_currentEdge.Order >= 1)
                {
                    treePatrolling.Nodes[_currentEdge.Order].Nodes[0].Text = 
                        GetNodeText(treePatrolling.Nodes[_currentEdge.Order].Nodes[0]);
                }
                else
                {
                    // Set text to the transition node on last preset node.
                    string transitionNodeText = GetNodeText(LastPreset.Nodes[0]);
                    LastPreset.Nodes[0].Text = transitionNodeText;
                }
            }

            // Selects the node that took the removed one's place, or the new last node. With 4
            // nodes and index 3 removed, index 2 is selected; with index 1 removed, index 1 is
            // selected.
            int selectNode = treePatrolling.Nodes.Count - 1;
            if (treePatrolling.Nodes.Count > 0)
            {
                treePatrolling.Nodes[selectNode > nodeIndex ? nodeIndex : selectNode].Selected = true;
            }
            else
            {
                // An empty tree leaves nothing to select, so the editors are cleared and the speed
                // is reset.
                txtPresetKey.Text = string.Empty;
                txtWaitTime.Value = null;
                txtTransitionTime.Value = null;
                hScrollBarSpeed.Value = TRANSITIONSPEED_FACTOR;
                SetSpeedValueLabel();
            }

            SaveSettings();
            SetDirty();
            UpdateButtons();

            changeEnabled = true;
        }

        private void chkCustomTransitions_CheckedChanged(object sender, EventArgs e)
        {
            // Showing custom transitions adds an initial transition node and one transition child
            // per position.
            if (chkCustomTransitions.Checked)
            {
                // The initial transition is already there.
                if (treePatrolling.Nodes.Count > 0 && (NodeType)treePatrolling.Nodes[0].Tag == NodeType.InitialTransition)
                {
                    return;
                }

                // The initial transition node is bound to the schema's own InitialTransition
                // object, so its edits go straight into the schema.
                UltraTreeNode initial = new UltraTreeNode();
                initial.Tag = NodeType.InitialTransition;
                initial.DataKey = _currentSchema.InitialTransition;
                initial.Text = UserControlPatrollingResources.InitialTransitionNodeText;
                initial.Override.NodeAppearance.Image = 45;
                initial.Override.ExpandedNodeAppearance.Image = 45;
                treePatrolling.Nodes.Insert(0, initial);

                // Only position nodes get a child; the initial transition and end position do not.
                foreach (UltraTreeNode node in treePatrolling.Nodes)
                {
                    if ((NodeType)node.Tag != NodeType.InitialTransition && (NodeType)node.Tag != NodeType.EndPosition)
                    {
                        UltraTreeNode transition = new UltraTreeNode();
                        transition.Tag = NodeType.Transition;
                        transition.DataKey = node.DataKey;
                        node.Nodes.Add(transition);
                        transition.Text = GetNodeText(transition);
                    }
                }

                // Expanding everything shows the new transition children right away.
                treePatrolling.ExpandAll();
            }
            else
            {
                // Hiding custom transitions looks for customized values first, then removes the
                // transition nodes.
                bool reset = false;

                // Some node is not default.
                PatrollingTransition transition = null;

                // First pass: the first transition whose time is not 3 seconds or whose speed is
                // not 1.0 prompts the user.
                foreach (UltraTreeNode node in treePatrolling.Nodes)
                {
                    if ((NodeType)node.Tag == NodeType.InitialTransition)
                    {
                        transition = (PatrollingTransition)node.DataKey;
                    }
                    else if ((NodeType)node.Tag == NodeType.Position)
                    {
                        // If this change is not triggered by user then don't consider the UI for it.
                        if (sender == null)
                        {
                            return;
                        }
                        transition = ((PatrollingEdge)node.DataKey).Transition;
                    }
                    else if ((NodeType)node.Tag == NodeType.EndPosition)
                    {
                        continue;
                    }

                    // If any of the nodes are not default we want to reset all nodes, so we break out.
                    if (transition.ExpectedTransitionTime.TotalSeconds != DEFAULT_TRANSITIONTIME_SEC ||
                        transition.PanSpeed != DEFAULT_TRANSITIONSPEED_SEC)
                    {
                        // Yes resets every transition to the defaults. No keeps the values, and
                        // the nodes are still hidden. For example, one position with a 5-second
                        // transition triggers the question.
                        if (DialogResult.Yes != VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(
                            OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MsgBoxPatrollingRevertToDefault,
                            this))
                        {
                            break;
                        }

                        reset = true;
                        break;
                    }
                }

                // Second pass: resets values when asked and removes each position's transition
                // child.
                foreach (UltraTreeNode node in treePatrolling.Nodes)
                {
                    if ((NodeType)node.Tag == NodeType.InitialTransition)
                    {
                        transition = (PatrollingTransition)node.DataKey;
                    }
                    else if ((NodeType)node.Tag == NodeType.Position)
                    {
                        // A position without a child means the transitions are already hidden, so
                        // the method returns here.
                        if (!node.HasNodes)
                        {
                            return;
                        }
                        transition = ((PatrollingEdge)node.DataKey).Transition;
                    }
                    else if ((NodeType)node.Tag == NodeType.EndPosition)
                    {
                        continue;
                    }

                    if (reset)
                    {
                        transition.ExpectedTransitionTime = TimeSpan.FromSeconds(DEFAULT_TRANSITIONTIME_SEC);
                        transition.PanSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                        transition.TiltSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                        transition.ZoomSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                        // Each reset marks the tab dirty, because the schema values changed even
                        // though no editor did.
                        SetDirty();
                    }

                    if ((NodeType)node.Tag == NodeType.Position || (NodeType)node.Tag == NodeType.EndPosition)
                    {
                        if (node.HasNodes)
                        {
                            node.Nodes.Clear();
                        }
                    }
                }

                // The initial transition node is removed last.
                if (
                    (treePatrolling.Nodes.Count > 0) &&
                    ((NodeType)treePatrolling.Nodes[0].Tag == NodeType.InitialTransition)
                )
                {
                    treePatrolling.Nodes[0].Remove();
                }

                // If the removed node was selected, the first remaining node is selected so the
                // editors are filled again.
                if ((treePatrolling.SelectedNodes.Count == 0) && treePatrolling.Nodes.Count > 0)
                {
                    treePatrolling.Nodes[0].Selected = true;
                }
            }

            // The flag is stored in the schema and returned by ShowCustomizeTransitions after the
            // next load.
            _currentSchema.ShowCustomizeTransitions = chkCustomTransitions.Checked;
            UpdateButtons();
        }

        /// <summary>
        /// Raised before the check state changes, so Checked still holds the old value. Setting
        /// Cancel keeps that value.
        /// </summary>
        private void chkGotoPreset_BeforeCheckStateChanged(object sender, CancelEventArgs e)
        {
            if (!SaveNode())
            {
                e.Cancel = true;
                return;
            }

            if (!chkGotoPreset.Checked)
            {
                // The box is being checked but an end position node already exists, so nothing is
                // added.
                if ((treePatrolling.Nodes.Count > 0) && ((NodeType)treePatrolling.Nodes[treePatrolling.Nodes.Count - 1].Tag == NodeType.EndPosition))
                {
                    //Return before otherwise all actions for chkGotoPreset.Checked
                    //will be done
                    return;
                }

                // The dialog opens only when the event comes from the check editor.
                if (sender is UltraCheckEditor)
                {
                    // show the dialog without offset..
                    using (DialogPreset presets = new DialogPreset(_device, MasterImageList, true, true))
                    {
                        if (presets.ShowDialog() == DialogResult.OK)
                        {
                            PatrollingEdge edge = new PatrollingEdge();
                            // An end position edge has Order -1. Positions use 0 and up, and
                            // GetNodeText(UltraTreeNode) uses the tag to tell them apart.
                            edge.Order = -1; // this is to differentiate it from the other nodes
                            edge.StartPosition.Preset.Key = presets.SelectedPreset.Id.ToString();
                            // The end position gets no wait time; UpdateButtons keeps the wait
                            // editor disabled for it.
                            edge.StartPosition.WaitTime = TimeSpan.Zero;
                            edge.Transition.ExpectedTransitionTime = TimeSpan.FromSeconds(DEFAULT_TRANSITIONTIME_SEC);
                            edge.Transition.PanSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                            edge.Transition.TiltSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                            edge.Transition.ZoomSpeed = DEFAULT_TRANSITIONSPEED_SEC;

                            UltraTreeNode endPositionNode = new UltraTreeNode();
                            endPositionNode.Tag = NodeType.EndPosition;
                            endPositionNode.DataKey = edge;
                            endPositionNode.Text = string.Format(
                                CultureInfo.CurrentCulture,
                                AddInResources.PatrollingEndPosition,
                                presets.SelectedPreset.Name);

                            if (Device.Presets[edge.StartPosition.Preset.Key].Locked)
                            {
                                endPositionNode.LeftImages.Add(MasterImageList.Images[157]);
                            }
                            else
                            {
                                endPositionNode.LeftImages.Add(MasterImageList.Images[44]);
                            }
                            // The node is appended after all positions, so it is last. The schema
                            // keeps the edge in EndPosition, not in Edges.
                            treePatrolling.Nodes.Add(endPositionNode);
                            _currentSchema.EndPosition = edge;

                            endPositionNode.Selected = true;

                            SaveSettings();
                            SetDirty();
                        }
                        else
                        {
                            // Closing the dialog without a preset cancels the check, so the box
                            // stays unchecked.
                            e.Cancel = true;
                        }
                    }
                }
            }
            else
            {
                // Unchecking removes the end position node and clears the schema's EndPosition.
                foreach (UltraTreeNode node in treePatrolling.Nodes)
                {
                    if ((NodeType)node.Tag == NodeType.EndPosition)
                    {
                        _currentSchema.EndPosition = null;
                        node.Remove();
                        SaveSettings();
                        SetDirty();
                        // The loop stops right after Remove, which also avoids continuing to
                        // enumerate a collection that just changed.
                        break;
                    }
                }
            }

            UpdateButtons();
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            // Edits count only while changeEnabled is true, not while code is filling editors.
            if (changeEnabled)
            {
                SetDirty();
            }
        }

        private void btnNewProfile_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            // The current node must be valid before a new profile replaces the tree.
            if (!SaveNode())
            {
                return;
            }

            // Uses the same Save, Undo and Cancel prompt as switching profiles; Cancel abandons
            // creating a profile.
            if (IsDirty)
            {
                string[] options = new[]
                                       {
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionSave,
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionUndo,
                                           AddInResources.MsgBoxPatrollingSaveChangesOptionCancel
                                       };

                int result = Utils.ShowMessage(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPatrollingSaveChangesQuestion,
                    options,
                    ExceptionDialogDefaultButton.Button1,
                    MessageBoxIcon.Question,
                    this);

                if (result == 0)
                {
                    // Save
                    base.SaveChanges();
                }
                else if (result == 1)
                {
                    // Undo
                    int current = cboProfile.SelectedIndex;
                    UndoChanges(this, new UndoChangesEventArgs(false));
                    cboProfile.SelectedIndex = current;
                }
                else
                {
                    // Cancel
                    return;
                }
            }

            string title = AddInResources.PatrollingProfileAddNewTitle;
            string displayText = AddInResources.PatrollingProfileAddNewName;

            // Tries name 1, 2 and so on with the resource format until no profile of this device
            // has that name, ignoring case. If 1 and 2 are taken, the default uses 3.
            int counter = 1;
            string defaultProfileName = string.Empty;
            do
            {
                defaultProfileName = string.Format(CultureInfo.CurrentCulture, AddInResources.PatrollingProfileNewNameFormat, counter++);
            }
            while (ConfigurationManager.PatrollingProfiles.Values.Cast<VideoOS.Common.Integration.Configuration.PatrollingProfile>()
                                                          .Where(p => p.IDDevice == _device.ID)
                                                          .Any(p => string.Equals(p.Name, defaultProfileName, StringComparison.OrdinalIgnoreCase)));

            using (DialogInput di = new DialogInput(title, displayText, defaultProfileName))
            {
                // The input dialog gets the upper-cased names of this device's non-detached
                // profiles.
                foreach (VideoOS.Common.Integration.Configuration.PatrollingProfile profile in ConfigurationManager.PatrollingProfiles.Values)
                {
                    if (profile.DataRow.RowState != System.Data.DataRowState.Detached && profile.IDDevice == _device.ID)
                    {
                        di.DuplicateNames.Add(profile.Name.ToUpperInvariant());
                    }
                }

                if (di.ShowDialog() == DialogResult.OK)
                {
                    // Clear existing list of nodes that is being displayed
                    treePatrolling.Nodes.Clear();
                    // When creating a new profile we need to remove the custom transitions.
                    // If this is not done then they will show up even if a new profile is created.
                    chkCustomTransitions.Checked = false;

                    // One Guid is used for both the schema ID and the profile ID, so the stored
                    // XML and the profile match.
                    Guid id = Guid.NewGuid();
                    PatrollingSchema patrollingSchema = new PatrollingSchema(id);
                    // The new schema has no edges; only its initial transition gets the default
                    // time and speeds.
                    patrollingSchema.InitialTransition.ExpectedTransitionTime = TimeSpan.FromSeconds(DEFAULT_TRANSITIONTIME_SEC);
                    patrollingSchema.InitialTransition.PanSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                    patrollingSchema.InitialTransition.TiltSpeed = DEFAULT_TRANSITIONSPEED_SEC;
                    patrollingSchema.InitialTransition.ZoomSpeed = DEFAULT_TRANSITIONSPEED_SEC;

                    // The profile is added for this device with the entered name, an empty string
                    // and the schema XML.
                    VideoOS.Common.Integration.Configuration.PatrollingProfile profile = ConfigurationManager.PatrollingProfiles.Add(
                        id,
                        _device.ID,
                        di.Input,
                        string.Empty,
                        patrollingSchema.ToXml());

                    // Items.Add returns the new item. Selecting it raises
                    // cboProfile_SelectionChanged, which loads the empty schema into the tree.
                    cboProfile.SelectedItem = cboProfile.Items.Add(profile, profile.Name);
                    SetDirty();
                    // The new profile is saved at once instead of waiting for the host's save.
                    SaveChanges();
                    UpdateButtons();
                }
            }
        }

        private void btnRenameProfile_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);
            string title = AddInResources.PatrollingProfileRenameTitle;
            string displayText = AddInResources.PatrollingProfileRenameName;
            // The dialog starts with the current name filled in.
            using (DialogInput di = new DialogInput(title, displayText, _currentProfile.Name))
            {
                foreach (VideoOS.Common.Integration.Configuration.PatrollingProfile profile in ConfigurationManager.PatrollingProfiles.Values)
                {
                    // The current name is left out of the duplicates, so keeping it is accepted.
                    if (profile.IDDevice == _device.ID && profile.Name != _currentProfile.Name)
                    {
                        di.DuplicateNames.Add(profile.Name.ToUpperInvariant());
                    }
                }

                if (di.ShowDialog() == DialogResult.OK)
                {
                    _currentProfile.Name = di.Input;
                    // The combo item text is updated along with the profile, and Invalidate
                    // repaints the combo to show it.
                    cboProfile.SelectedItem.DisplayText = di.Input;
                    cboProfile.Invalidate();
                }
            }
            UpdateButtons();
        }

        private void btnDeleteProfile_Click(object sender, EventArgs e)
        {
            StaticApp.App.CheckServerGenericReadPermission(this);

            try
            {
                // Kept false across the whole deletion, so the resets and the new selection are
                // not counted as edits and no save prompt appears.
                changeEnabled = false;

                string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxPatrollingProfileDelete, _currentProfile.Name);
                if (DialogResult.Yes == VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(
                    OemResources.Instance.Manager.ApplicationName,
                    message, 
                    this))
                {
                    // Removes the profile from the configuration, then its combo item and its
                    // tree.
                    this.ConfigurationManager.PatrollingProfiles.Remove(_currentProfile.ID);
                    cboProfile.Items.Remove(cboProfile.SelectedItem);
                    treePatrolling.Nodes.Clear();
                    changeEnabled = false;
                    cboProfile.Focus();
                    groupStartPosition.Enabled = false;
                    groupTransition.Enabled = false;
                    txtPresetKey.Text = string.Empty;
                    txtWaitTime.Value = null;
                    txtTransitionTime.Value = null;
                    hScrollBarSpeed.Value = TRANSITIONSPEED_FACTOR;
                    SetSpeedValueLabel();
                    // Selecting the first remaining profile loads it. With no profiles left, the
                    // tree stays empty.
                    if (cboProfile.Items.Count > 0)
                    {
                        cboProfile.SelectedIndex = 0;
                    }
                    
                    // The deletion is saved immediately.
                    SaveChanges();
                }

                UpdateButtons();
            }
            finally
            {
                // The finally block restores the flag even when the user answers No or something
                // throws.
                changeEnabled = true;
            }
        }

        private void btnSelectPreset_Click(object sender, EventArgs e)
        {
            try
            {
                // Suppresses the key field's ValueChanged, so SetDirty is called explicitly below.
                changeEnabled = false;

                using (DialogPreset presets = new DialogPreset(_device, MasterImageList, true, true))
                {
                    if (presets.ShowDialog() == DialogResult.OK)
                    {
                        // Replaces the preset of _currentEdge with the one chosen in the dialog,
                        // then relabels the selected node.
                        _currentEdge.StartPosition.Preset.Key = presets.SelectedPreset.Id.ToString();
                        UltraTreeNode selectedNode = ((UltraTreeNode)treePatrolling.SelectedNodes[0]);

                        selectedNode.Text = GetNodeText(selectedNode);

                        PatrollingEdge pe = selectedNode.DataKey as PatrollingEdge;
                        if (pe != null)
                        {
                            PtzPreset variable = Device.Presets[pe.StartPosition.Preset.Key];

                            // The old lock icon is replaced to match the new preset's lock state.
                            selectedNode.LeftImages.Clear();
                            if (variable.Locked)
                            {
                                selectedNode.LeftImages.Add(MasterImageList.Images[157]);
                            }
                            else
                            {
                                selectedNode.LeftImages.Add(MasterImageList.Images[44]);
                            }
                            txtPresetKey.Text = _currentEdge.StartPosition.Preset.Key;
                        }
                        
                        SetDirty();

                        UpdateButtons();
                    }
                }
            }
            finally
            {
                changeEnabled = true;
            }
        }
        #endregion User interface controlling methods

        #region Patrol speed
        private void SetSpeedValueLabel()
        {
            // Shows the speed with four decimals, for example 2500 as "0.2500" and 1 as "0.0001".
            lblSpeedValue.Text = (Convert.ToDouble(hScrollBarSpeed.Value) / TRANSITIONSPEED_FACTOR).ToString("0.0000", CultureInfo.CurrentCulture);
        }

        private void hScrollBarSpeed_ValueChanged(object sender, EventArgs e)
        {
            SetSpeedValueLabel();
            // The label always follows the slider, but only user moves mark the tab dirty.
            if (changeEnabled)
            {
                SetDirty();
            }
        }

        private void hScrollBarSpeed_Enter(object sender, EventArgs e)
        {
            // The value label is bold while the slider has focus and regular again when it leaves.
            ChangeFont(lblSpeedValue, true);
        }

        private void hScrollBarSpeed_Leave(object sender, EventArgs e)
        {
            ChangeFont(lblSpeedValue, false);
        }

        private static void ChangeFont(System.Windows.Forms.Control ctl, bool bold)
        {
            Font currentFont = ctl.Font;

            FontStyle newStyle;
            if (bold)
            {
                // Adds or removes the Bold flag and keeps the other styles: Regular becomes Bold,
                // and Bold with Italic becomes Italic.
                newStyle = currentFont.Style | FontStyle.Bold;
            }
            else
            {
                newStyle = currentFont.Style & ~FontStyle.Bold;
            }

            // A new Font is created because Font properties are read-only; the family and point
            // size are kept.
            Font newFont = new Font(currentFont.FontFamily.Name, currentFont.SizeInPoints, newStyle);
            ctl.Font = newFont;
        }
        #endregion Patrol Speed

        #region Properties

        /// <summary>
        /// Window help topic for this user control.
        /// </summary>
        public override string HelpTopic
        {
            get { return "Camera_Patroling"; }
        }

        #endregion User interface controlling methods

        #region Manual patrolling

        private void cmdStartPatrolling_Click(object sender, EventArgs e)
        {
            // Finds the proxy of the recorder that owns the device's hardware. Without one,
            // nothing happens.
            RecorderApiProxy proxy = StaticApp.App.RecorderApiProxies[_device.IPHardware.IDRecorder];
            if (proxy != null)
            {
                try
                {
                    // Sends the loaded schema's Id, which equals the selected profile's ID.
                    proxy.PtzActivatePatrollingSchema(_device.ID, _currentSchema.Id);
                }
                catch (SoapException ex)
                {
                    // Decode the exception
                    RecorderApiSoapException rex = RecorderApiSoapException.DecodeSoapException(ex);
                    // PTZ errors carry a sub-error, and each known sub-error is mapped to its own
                    // message. Any other sub-error shows the start timeout message.
                    if ((int)rex.ErrorNumber == (int)VideoOS.Platform.Messaging.RecorderWebInterfaceErrorCode.PtzError)
                    {
                        // The RecorderWebservice presently uses suberrors to indicate what went wrong
                        // details can be found in the table PtzErrorsPatrolling. 
                        if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.InsufficientPermission)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzSessionIsReserved)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgboxPresetsSessionIsReserved, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.MiscDriverError)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsUnableToContactDevice, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzNotSupported)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsNotSupported, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.DeviceNotReady)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxDeviceNotStarted, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzRequestPriorityTooLow)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsInsufficientPriority, this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PatrollingSessionHasHigherPriority)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority, this);
                        }
                        else // unexpected still
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPatrollingStartTimeout, this);
                        }
                    }
                    else if ((int)rex.ErrorNumber == (int)VideoOS.Platform.Messaging.RecorderWebInterfaceErrorCode.NotSupported)
                    {
                        // The recorder reports that it does not support patrolling.
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPatrollingStartRecorderNotSupported, this);
                    }
                    else
                    {
                        // Other recorder errors show a generic message with the exception.
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPatrollingStartUnknownError, ex, this);
                    }
                }
                catch (WebException wex)
                {
                    // A socket error other than Fault is reported as the recorder being offline.
                    // Any other web failure shows the generic error with the exception.
                    if (wex.InnerException is SocketException inner && inner.SocketErrorCode != SocketError.Fault)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecorderOffline, this);
                    }
                    else
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPatrollingStartUnknownError, wex, this);
                    }
                }
            }
        }

        private void GridSessionInfo_SelectionChanged(object sender, EventArgs e)
        {
            // We want no selection in the grid.
            GridSessionInfo.ClearSelection();
        }

        private void cmdStopPatrolling_Click(object sender, EventArgs e)
        {
            // The button should only be enabled if there is a patrolling profile  specified.
            VideoOS.RecorderWebservice.Shared.PtzSessionInfo info = _sessionInfoUpdater.LastReceivedSessionInfo;

            // No session information received yet is reported as having no manual patrolling to
            // stop.
            if (info == null)
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPresetsPatrollingStopNoManualPatrolling,
                    this);
                return;
            }

            // When the session reports IsPatrolling, it shows the higher-priority patrolling
            // message instead of stopping.
            if (info.IsPatrolling)
            {
                // The stop button is only enabled if the driver is manual.
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority,
                    this);
                return;
            }

            // An empty profile ID means no manual patrolling is running.
            if (info.ManualPatrollingProfileId == Guid.Empty)
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    AddInResources.MsgBoxPresetsPatrollingStopNoManualPatrolling,
                    this);
                return;
            }

            RecorderApiProxy proxy = StaticApp.App.RecorderApiProxies[_device.IPHardware.IDRecorder];
            if (proxy != null)
            {
                try
                {
                    // Stops the profile the session reports, which may differ from the profile
                    // selected in the combo.
                    proxy.PtzDeactivatePatrollingSchema(_device.ID, info.ManualPatrollingProfileId);
                }
                catch (SoapException ex)
                {
                    // Decode the exception
                    RecorderApiSoapException rex = RecorderApiSoapException.DecodeSoapException(ex);
                    // Uses the same sub-error mapping as starting, but with stop messages. An
                    // unknown sub-error shows the stop timeout message.
                    if ((int)rex.ErrorNumber == (int)VideoOS.Platform.Messaging.RecorderWebInterfaceErrorCode.PtzError)
                    {
                        // The RecorderWebservice presently uses suberrors to indicate what went wrong
                        // details can be found in the table PtzErrorsPatrolling. 
                        if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.InsufficientPermission)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxAccountMissingPermissions,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzSessionIsReserved)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgboxPresetsSessionIsReserved,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.MiscDriverError)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxPresetsUnableToContactDevice,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzNotSupported)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxPresetsNotSupported,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.DeviceNotReady)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxDeviceNotStarted,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PtzRequestPriorityTooLow)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxPresetsInsufficientPriority,
                                this);
                        }
                        else if (rex.SubErrorNumber == (int)VideoOS.Platform.Messaging.PtzErrorDetail.PatrollingSessionHasHigherPriority)
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxPresetsPatrollingSessionHasHigherPriority,
                                this);
                        }
                        else // unexpected still
                        {
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxPatrollingStopTimeout,
                                this);
                        }
                    }
                    else if ((int)rex.ErrorNumber == (int)VideoOS.Platform.Messaging.RecorderWebInterfaceErrorCode.NotSupported)
                    {
                        Utils.ShowMessageAsError(
                            OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MsgBoxPatrollingStopRecorderNotSupported,
                            this);
                    }
                    else
                    {
                        Utils.ShowMessageAsError(
                            OemResources.Instance.Manager.ApplicationName,
                            AddInResources.MsgBoxPatrollingStopUnknownError,
                            ex, this);
                    }
                }
                catch (WebException wex)
                {
                    // Socket errors other than Fault mean the recorder is offline; any other web
                    // failure shows the generic stop error.
                    if (wex.InnerException is SocketException inner && inner.SocketErrorCode != SocketError.Fault)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecorderOffline, this);
                    }
                    else
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPatrollingStopUnknownError, wex, this);
                    }
                }
            }
        }

        #endregion

        #region Dispose handling

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the designer's components before the base control.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraGroupBox groupPatrolling;
        /// <summary>
        /// Uses the cancelable BeforeCheckStateChanged event, so a failed validation or a cancelled
        /// dialog keeps the old state.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkGotoPreset;
        private Infragistics.Win.Misc.UltraButton btnDeleteProfile;
        private Infragistics.Win.Misc.UltraButton btnRenameProfile;
        private Infragistics.Win.Misc.UltraButton btnNewProfile;
        private Infragistics.Win.Misc.UltraGroupBox groupTransition;
        /// <summary>
        /// Nullable editor from 0 to 100000. An empty value is rejected by
        /// ValidateAndSavePatrollingTransition.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTransitionTime;
        private Infragistics.Win.Misc.UltraLabel lblTransitionTime;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraButton btnMoveDown;
        private Infragistics.Win.Misc.UltraButton btnMoveUp;
        private Infragistics.Win.Misc.UltraButton btnRemovePreset;
        private Infragistics.Win.Misc.UltraButton btnAddPreset;
        /// <summary>
        /// Handled by chkCustomTransitions_CheckedChanged, which cboProfile_SelectionChanged also
        /// calls directly.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCustomTransitions;
        /// <summary>
        /// BeforeActivate validates the old node and can cancel, and AfterSelect fills the editors
        /// for the new one. HideSelection is off, so the selection stays visible when the tree
        /// loses focus.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTree treePatrolling;
        /// <summary>
        /// Drop-down list holding one item per profile, each carrying the profile as DataValue.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboProfile;
        private Infragistics.Win.Misc.UltraGroupBox groupStartPosition;
        private Infragistics.Win.Misc.UltraButton btnSelectPreset;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPresetKey;
        /// <summary>
        /// Nullable editor from 0 to 100000. An empty value is rejected by
        /// ValidateAndSavePatrollingEdge.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtWaitTime;
        private Infragistics.Win.Misc.UltraLabel lblPresetKey;
        private Infragistics.Win.Misc.UltraLabel lblWaitTime;
        private Infragistics.Win.Misc.UltraLabel lblSpeed;
        /// <summary>
        /// Designer range: Minimum 1, Maximum 10099, LargeChange 100. User scrolling reaches 1 to
        /// 10000, that is speeds 0.0001 to 1.0.
        /// </summary>
        private HScrollBar hScrollBarSpeed;
        private Label lblSpeedValue;
        private Infragistics.Win.Misc.UltraGroupBox manualPatrollingGroupBox;
        /// <summary>
        /// Read-only grid filled by SessionInfoUpdater. Its selection is cleared as soon as it
        /// changes.
        /// </summary>
        private DataGridView GridSessionInfo;
        private DataGridViewTextBoxColumn colUser;
        private DataGridViewTextBoxColumn colPriority;
        private DataGridViewTextBoxColumn colTimeout;
        /// <summary>
        /// Hidden by LoadSettings when manual patrolling is not licensed, and its width is added to
        /// colUser.
        /// </summary>
        private DataGridViewTextBoxColumn colReserved;
        private Infragistics.Win.Misc.UltraButton cmdStopPatrolling;
        private Infragistics.Win.Misc.UltraButton cmdStartPatrolling;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPatrolling));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.groupPatrolling = new Infragistics.Win.Misc.UltraGroupBox();
            this.manualPatrollingGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.GridSessionInfo = new System.Windows.Forms.DataGridView();
            this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTimeout = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReserved = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdStopPatrolling = new Infragistics.Win.Misc.UltraButton();
            this.cmdStartPatrolling = new Infragistics.Win.Misc.UltraButton();
            this.groupStartPosition = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnSelectPreset = new Infragistics.Win.Misc.UltraButton();
            this.txtPresetKey = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPresetKey = new Infragistics.Win.Misc.UltraLabel();
            this.txtWaitTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblWaitTime = new Infragistics.Win.Misc.UltraLabel();
            this.chkGotoPreset = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.btnDeleteProfile = new Infragistics.Win.Misc.UltraButton();
            this.btnRenameProfile = new Infragistics.Win.Misc.UltraButton();
            this.btnNewProfile = new Infragistics.Win.Misc.UltraButton();
            this.groupTransition = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblSpeedValue = new System.Windows.Forms.Label();
            this.hScrollBarSpeed = new System.Windows.Forms.HScrollBar();
            this.lblSpeed = new Infragistics.Win.Misc.UltraLabel();
            this.txtTransitionTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblTransitionTime = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.btnMoveDown = new Infragistics.Win.Misc.UltraButton();
            this.btnMoveUp = new Infragistics.Win.Misc.UltraButton();
            this.btnRemovePreset = new Infragistics.Win.Misc.UltraButton();
            this.btnAddPreset = new Infragistics.Win.Misc.UltraButton();
            this.chkCustomTransitions = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.treePatrolling = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cboProfile = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.groupPatrolling)).BeginInit();
            this.groupPatrolling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualPatrollingGroupBox)).BeginInit();
            this.manualPatrollingGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridSessionInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupStartPosition)).BeginInit();
            this.groupStartPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPresetKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWaitTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGotoPreset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupTransition)).BeginInit();
            this.groupTransition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTransitionTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCustomTransitions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treePatrolling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPatrolling
            // 
            this.groupPatrolling.Controls.Add(this.manualPatrollingGroupBox);
            this.groupPatrolling.Controls.Add(this.groupStartPosition);
            this.groupPatrolling.Controls.Add(this.chkGotoPreset);
            this.groupPatrolling.Controls.Add(this.btnDeleteProfile);
            this.groupPatrolling.Controls.Add(this.btnRenameProfile);
            this.groupPatrolling.Controls.Add(this.btnNewProfile);
            this.groupPatrolling.Controls.Add(this.groupTransition);
            this.groupPatrolling.Controls.Add(this.ultraLabel2);
            this.groupPatrolling.Controls.Add(this.btnMoveDown);
            this.groupPatrolling.Controls.Add(this.btnMoveUp);
            this.groupPatrolling.Controls.Add(this.btnRemovePreset);
            this.groupPatrolling.Controls.Add(this.btnAddPreset);
            this.groupPatrolling.Controls.Add(this.chkCustomTransitions);
            this.groupPatrolling.Controls.Add(this.treePatrolling);
            this.groupPatrolling.Controls.Add(this.cboProfile);
            resources.ApplyResources(this.groupPatrolling, "groupPatrolling");
            this.groupPatrolling.Name = "groupPatrolling";
            // 
            // manualPatrollingGroupBox
            // 
            this.manualPatrollingGroupBox.Controls.Add(this.GridSessionInfo);
            this.manualPatrollingGroupBox.Controls.Add(this.cmdStopPatrolling);
            this.manualPatrollingGroupBox.Controls.Add(this.cmdStartPatrolling);
            resources.ApplyResources(this.manualPatrollingGroupBox, "manualPatrollingGroupBox");
            this.manualPatrollingGroupBox.Name = "manualPatrollingGroupBox";
            // 
            // GridSessionInfo
            // 
            this.GridSessionInfo.AllowUserToAddRows = false;
            this.GridSessionInfo.AllowUserToDeleteRows = false;
            this.GridSessionInfo.AllowUserToResizeColumns = false;
            this.GridSessionInfo.AllowUserToResizeRows = false;
            this.GridSessionInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.GridSessionInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridSessionInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colUser,
            this.colPriority,
            this.colTimeout,
            this.colReserved});
            resources.ApplyResources(this.GridSessionInfo, "GridSessionInfo");
            this.GridSessionInfo.EnableHeadersVisualStyles = false;
            this.GridSessionInfo.MultiSelect = false;
            this.GridSessionInfo.Name = "GridSessionInfo";
            this.GridSessionInfo.ReadOnly = true;
            this.GridSessionInfo.RowHeadersVisible = false;
            this.GridSessionInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.GridSessionInfo.ShowCellErrors = false;
            this.GridSessionInfo.ShowCellToolTips = false;
            this.GridSessionInfo.ShowEditingIcon = false;
            this.GridSessionInfo.ShowRowErrors = false;
            this.GridSessionInfo.SelectionChanged += new System.EventHandler(this.GridSessionInfo_SelectionChanged);
            // 
            // colUser
            // 
            this.colUser.FillWeight = 150F;
            this.colUser.Frozen = true;
            resources.ApplyResources(this.colUser, "colUser");
            this.colUser.Name = "colUser";
            this.colUser.ReadOnly = true;
            this.colUser.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPriority
            // 
            this.colPriority.FillWeight = 80F;
            this.colPriority.Frozen = true;
            resources.ApplyResources(this.colPriority, "colPriority");
            this.colPriority.Name = "colPriority";
            this.colPriority.ReadOnly = true;
            this.colPriority.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colTimeout
            // 
            dataGridViewCellStyle1.Format = "T";
            this.colTimeout.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTimeout.Frozen = true;
            resources.ApplyResources(this.colTimeout, "colTimeout");
            this.colTimeout.Name = "colTimeout";
            this.colTimeout.ReadOnly = true;
            this.colTimeout.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colReserved
            // 
            this.colReserved.Frozen = true;
            resources.ApplyResources(this.colReserved, "colReserved");
            this.colReserved.Name = "colReserved";
            this.colReserved.ReadOnly = true;
            this.colReserved.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cmdStopPatrolling
            // 
            resources.ApplyResources(this.cmdStopPatrolling, "cmdStopPatrolling");
            this.cmdStopPatrolling.Name = "cmdStopPatrolling";
            this.cmdStopPatrolling.Click += new System.EventHandler(this.cmdStopPatrolling_Click);
            // 
            // cmdStartPatrolling
            // 
            resources.ApplyResources(this.cmdStartPatrolling, "cmdStartPatrolling");
            this.cmdStartPatrolling.Name = "cmdStartPatrolling";
            this.cmdStartPatrolling.Click += new System.EventHandler(this.cmdStartPatrolling_Click);
            // 
            // groupStartPosition
            // 
            this.groupStartPosition.Controls.Add(this.btnSelectPreset);
            this.groupStartPosition.Controls.Add(this.txtPresetKey);
            this.groupStartPosition.Controls.Add(this.lblPresetKey);
            this.groupStartPosition.Controls.Add(this.txtWaitTime);
            this.groupStartPosition.Controls.Add(this.lblWaitTime);
            resources.ApplyResources(this.groupStartPosition, "groupStartPosition");
            this.groupStartPosition.Name = "groupStartPosition";
            // 
            // btnSelectPreset
            // 
            resources.ApplyResources(this.btnSelectPreset, "btnSelectPreset");
            this.btnSelectPreset.Name = "btnSelectPreset";
            this.btnSelectPreset.Click += new System.EventHandler(this.btnSelectPreset_Click);
            // 
            // txtPresetKey
            // 
            resources.ApplyResources(this.txtPresetKey, "txtPresetKey");
            this.txtPresetKey.Name = "txtPresetKey";
            this.txtPresetKey.ReadOnly = true;
            this.txtPresetKey.TabStop = false;
            this.txtPresetKey.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblPresetKey
            // 
            resources.ApplyResources(this.lblPresetKey, "lblPresetKey");
            this.lblPresetKey.Name = "lblPresetKey";
            // 
            // txtWaitTime
            // 
            resources.ApplyResources(this.txtWaitTime, "txtWaitTime");
            this.txtWaitTime.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.txtWaitTime.MaxValue = 100000;
            this.txtWaitTime.MinValue = 0;
            this.txtWaitTime.Name = "txtWaitTime";
            this.txtWaitTime.Nullable = true;
            this.txtWaitTime.PromptChar = ' ';
            this.txtWaitTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.txtWaitTime.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblWaitTime
            // 
            resources.ApplyResources(this.lblWaitTime, "lblWaitTime");
            this.lblWaitTime.Name = "lblWaitTime";
            // 
            // chkGotoPreset
            // 
            resources.ApplyResources(this.chkGotoPreset, "chkGotoPreset");
            this.chkGotoPreset.Name = "chkGotoPreset";
            this.chkGotoPreset.BeforeCheckStateChanged += new Infragistics.Win.CheckEditor.BeforeCheckStateChangedHandler(this.chkGotoPreset_BeforeCheckStateChanged);
            // 
            // btnDeleteProfile
            // 
            resources.ApplyResources(this.btnDeleteProfile, "btnDeleteProfile");
            this.btnDeleteProfile.Name = "btnDeleteProfile";
            this.btnDeleteProfile.Click += new System.EventHandler(this.btnDeleteProfile_Click);
            // 
            // btnRenameProfile
            // 
            resources.ApplyResources(this.btnRenameProfile, "btnRenameProfile");
            this.btnRenameProfile.Name = "btnRenameProfile";
            this.btnRenameProfile.Click += new System.EventHandler(this.btnRenameProfile_Click);
            // 
            // btnNewProfile
            // 
            resources.ApplyResources(this.btnNewProfile, "btnNewProfile");
            this.btnNewProfile.Name = "btnNewProfile";
            this.btnNewProfile.Click += new System.EventHandler(this.btnNewProfile_Click);
            // 
            // groupTransition
            // 
            this.groupTransition.Controls.Add(this.lblSpeedValue);
            this.groupTransition.Controls.Add(this.hScrollBarSpeed);
            this.groupTransition.Controls.Add(this.lblSpeed);
            this.groupTransition.Controls.Add(this.txtTransitionTime);
            this.groupTransition.Controls.Add(this.lblTransitionTime);
            resources.ApplyResources(this.groupTransition, "groupTransition");
            this.groupTransition.Name = "groupTransition";
            // 
            // lblSpeedValue
            // 
            resources.ApplyResources(this.lblSpeedValue, "lblSpeedValue");
            this.lblSpeedValue.Name = "lblSpeedValue";
            // 
            // hScrollBarSpeed
            // 
            resources.ApplyResources(this.hScrollBarSpeed, "hScrollBarSpeed");
            this.hScrollBarSpeed.LargeChange = 100;
            this.hScrollBarSpeed.Maximum = 10099;
            this.hScrollBarSpeed.Minimum = 1;
            this.hScrollBarSpeed.Name = "hScrollBarSpeed";
            this.hScrollBarSpeed.TabStop = true;
            this.hScrollBarSpeed.Value = 10000;
            this.hScrollBarSpeed.ValueChanged += new System.EventHandler(this.hScrollBarSpeed_ValueChanged);
            this.hScrollBarSpeed.Enter += new System.EventHandler(this.hScrollBarSpeed_Enter);
            this.hScrollBarSpeed.Leave += new System.EventHandler(this.hScrollBarSpeed_Leave);
            // 
            // lblSpeed
            // 
            resources.ApplyResources(this.lblSpeed, "lblSpeed");
            this.lblSpeed.Name = "lblSpeed";
            // 
            // txtTransitionTime
            // 
            resources.ApplyResources(this.txtTransitionTime, "txtTransitionTime");
            this.txtTransitionTime.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.txtTransitionTime.MaxValue = 100000;
            this.txtTransitionTime.MinValue = 0;
            this.txtTransitionTime.Name = "txtTransitionTime";
            this.txtTransitionTime.Nullable = true;
            this.txtTransitionTime.PromptChar = ' ';
            this.txtTransitionTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.txtTransitionTime.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblTransitionTime
            // 
            resources.ApplyResources(this.lblTransitionTime, "lblTransitionTime");
            this.lblTransitionTime.Name = "lblTransitionTime";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // btnMoveDown
            // 
            appearance1.Image = resources.GetObject("appearance1.Image");
            this.btnMoveDown.Appearance = appearance1;
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            appearance2.Image = resources.GetObject("appearance2.Image");
            this.btnMoveUp.Appearance = appearance2;
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnRemovePreset
            // 
            resources.ApplyResources(this.btnRemovePreset, "btnRemovePreset");
            this.btnRemovePreset.Name = "btnRemovePreset";
            this.btnRemovePreset.Click += new System.EventHandler(this.btnRemovePreset_Click);
            // 
            // btnAddPreset
            // 
            resources.ApplyResources(this.btnAddPreset, "btnAddPreset");
            this.btnAddPreset.Name = "btnAddPreset";
            this.btnAddPreset.Click += new System.EventHandler(this.btnAddPreset_Click);
            // 
            // chkCustomTransitions
            // 
            resources.ApplyResources(this.chkCustomTransitions, "chkCustomTransitions");
            this.chkCustomTransitions.Name = "chkCustomTransitions";
            this.chkCustomTransitions.CheckedChanged += new System.EventHandler(this.chkCustomTransitions_CheckedChanged);
            // 
            // treePatrolling
            // 
            this.treePatrolling.HideSelection = false;
            resources.ApplyResources(this.treePatrolling, "treePatrolling");
            this.treePatrolling.Name = "treePatrolling";
            this.treePatrolling.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treePatrolling_AfterSelect);
            this.treePatrolling.BeforeActivate += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.treePatrolling_BeforeActivate);
            // 
            // cboProfile
            // 
            this.cboProfile.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cboProfile, "cboProfile");
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cboProfile.SelectionChanged += new System.EventHandler(this.cboProfile_SelectionChanged);
            this.cboProfile.Enter += new System.EventHandler(this.cboProfile_Enter);
            this.cboProfile.Validating += new System.ComponentModel.CancelEventHandler(this.cboProfile_Validating);
            // 
            // UserControlPatrolling
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupPatrolling);
            this.Name = "UserControlPatrolling";
            ((System.ComponentModel.ISupportInitialize)(this.groupPatrolling)).EndInit();
            this.groupPatrolling.ResumeLayout(false);
            this.groupPatrolling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualPatrollingGroupBox)).EndInit();
            this.manualPatrollingGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridSessionInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupStartPosition)).EndInit();
            this.groupStartPosition.ResumeLayout(false);
            this.groupStartPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPresetKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWaitTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGotoPreset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupTransition)).EndInit();
            this.groupTransition.ResumeLayout(false);
            this.groupTransition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTransitionTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCustomTransitions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treePatrolling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboProfile)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
