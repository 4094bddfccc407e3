/*
 * Shows a modal dialog that lists driver events as a flat, sorted tree so the user can pick one.
 * Both event collections start empty and are only read here, so they must be filled before the
 * form loads. Load shows the non-configured events, and the checkbox rebuilds the tree, adding
 * configured events marked with a suffix. Each node carries its EventDefinition in Tag. OK copies
 * the single selected node's definition and suffix-free text into SelectedEvent and
 * SelectedEventDisplayName, then closes with DialogResult.OK. Input-changed events are left out of
 * the list.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration.Definition;
using VideoOS.Administration.Client;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Extensions.Logging;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    ///  Class for specifying a driver event.
    /// </summary>
    public class DialogSelectDriverEvent : HelpForm
    {
        /// <summary>
        /// This is handed to the tree only in the Load handler, so set ImageList before the dialog
        /// is shown; setting it later does not reach the open tree.
        /// </summary>
        ImageList imagelist;
        string _helpTopic;
        private string _hardwareName;
        /// <summary>
        /// Chooses whether each node's text is prefixed with _hardwareName.
        /// </summary>
        private readonly bool _hardwareMode;

        private EventDefinitionCollection configuredEventCollection = new EventDefinitionCollection();
        /// <summary>
        /// Gets the list of driver already configured events.
        /// </summary>
        /// <value>The configured event list.</value>
        public EventDefinitionCollection ConfiguredEventList
        {
            // The dialog itself never adds to or removes from this collection; it only reads it
            // when building the tree.
            get { return this.configuredEventCollection; }
        }

        private EventDefinitionCollection nonConfiguredEventCollection = new EventDefinitionCollection();
        /// <summary>
        /// Gets the list of driver non configured events.
        /// </summary>
        /// <value>The non-configured event list.</value>
        public EventDefinitionCollection NonConfiguredEventList
        {
            get { return this.nonConfiguredEventCollection; }
        }

        private EventDefinition selectedEvent;
        /// <summary>
        /// Gets the selected driver event.
        /// </summary>
        /// <value>The selected event.</value>
        public EventDefinition SelectedEvent
        {
            get { return this.selectedEvent; }
        }

        /// <summary>
        /// Gets the selected event - display name
        /// </summary>
        public string SelectedEventDisplayName { get; private set; }

        /// <summary>
        /// Icon image.
        /// </summary>
        public ImageList ImageList
        {
            get { return imagelist; }
            set { imagelist = value; }
        }
        /// <summary>
        /// Construct new dialog
        /// </summary>
        /// <param name="eventSourceType">Event source type</param>
        /// <param name="hardwareMode">Hardware mode</param>
        /// <param name="hardwareName">Hardware name</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public DialogSelectDriverEvent(string eventSourceType, bool hardwareMode, string hardwareName)
        {
            InitializeComponent();
            // Name is set by InitializeComponent, so this must run after it. For example,
            // eventSourceType "Input" gives the help topic "DialogSelectDriverEvent_Input".
            _helpTopic = String.Format(CultureInfo.InvariantCulture, "{0}_{1}",
                Name, eventSourceType);
            _hardwareMode = hardwareMode;
            _hardwareName = hardwareName;
        }

        private void DialogSelectDriverEvent_Load(object sender, EventArgs e)
        {
            eventTree.ImageList = imagelist;
            // Every node shows the same event icon, whether collapsed or expanded.
            eventTree.Override.NodeAppearance.Image = IconDefinition.Event;
            eventTree.Override.ExpandedNodeAppearance.Image = IconDefinition.Event;
            // Only non-configured events appear at first; the checkbox handler adds the configured
            // ones.
            AddEventCollectionToEventTree(NonConfiguredEventList, false);

            // Selecting and focusing the first node lets Enter, the accept key, confirm it
            // straight away.
            if (eventTree.Nodes.Count > 0)
            {
                eventTree.Nodes[0].Selected = true;
                eventTree.Focus();
            }
        }

        /// <summary>
        /// Populates the dialog's treeview with supplied event collection.
        /// </summary>
        /// <param name="eventCollection">collection containing driver events</param>
        /// <param name="isAlreadyConfigured">whether these events are already configured or not</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private void AddEventCollectionToEventTree(
            EventDefinitionCollection eventCollection, bool isAlreadyConfigured)
        {
            foreach (EventDefinition eventDefinition in eventCollection)
            {
                try
                {
                    // A definition whose ReferenceId throws is not treated as input-changed and is
                    // still listed.
                    if (eventDefinition.ReferenceId == BuiltInEventTypes.EventIDs.InputChanged)
                    {
                        // Not allowed to add input changed events!
                        // They are generated by the Recorder Service automatically for configured Inputs.
                        continue;
                    }
                }
                catch
                {
                }

                // Any failure while building or adding a node is logged with the event's name, and
                // only that event is skipped, so the rest are still listed.
                try
                {
                    string text;
                    if (_hardwareMode)
                    {
                        // For example, hardware "Cam1" and display name "Motion" give "Cam1 -
                        // Motion".
                        text = String.Format(CultureInfo.InvariantCulture, DialogSelectDriverEventResources.DriverNameWithPrependedHardwareNameFormat,
                            _hardwareName, DefinitionUtility.ResolveDisplayName(eventDefinition.Base.displayname));
                    }
                    else
                    {
                        text = DefinitionUtility.ResolveDisplayName(eventDefinition.Base.displayname);
                    }

                    if (isAlreadyConfigured)
                    {
                        // Appends the suffix to the text built above, so "Cam1 - Motion" becomes
                        // "Cam1 - Motion (already added)".
                        text = String.Format(CultureInfo.CurrentCulture, DialogSelectDriverEventResources.AlreadyConfiguredEventText, text);
                    }

                    // The Hwid text is the node key, and the EventDefinition rides in Tag for
                    // btnOK_Click to read back.
                    UltraTreeNode node = new UltraTreeNode(eventDefinition.Hwid.Text, text);
                    node.Tag = eventDefinition;
                    eventTree.Nodes.Add(node);
                }
                catch (Exception ex)
                {
                    VideoOS.Administration.Client.App.Logger.LogError("Failed to display driver event. Event: {0}. Error: {1}",
                        eventDefinition.Base.name, ex.Message);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With zero or several selected nodes the click does nothing and the dialog stays
            // open.
            if (eventTree.SelectedNodes.Count == 1)
            {
                string removeString = String.Format(
                    CultureInfo.CurrentCulture,
                    DialogSelectDriverEventResources.AlreadyConfiguredEventText,
                    "");
                // The suffix is stripped from the node itself, so the tree and
                // SelectedEventDisplayName both carry the plain text: "Cam1 - Motion (already
                // added)" becomes "Cam1 - Motion".
                eventTree.SelectedNodes[0].Text =
                    eventTree.SelectedNodes[0].Text.Replace(removeString, "");

                // The cast relies on every node's Tag holding the EventDefinition set when that
                // node was built.
                selectedEvent = (EventDefinition)eventTree.SelectedNodes[0].Tag;
                SelectedEventDisplayName = eventTree.SelectedNodes[0].Text;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Returns an Administrator help topic for displayed form
        /// </summary>
        /// <returns>string with Administrator help topic</returns>
        protected override string GetHelpTopic()
        {
            return _helpTopic;
        }

        private void checkBoxShowAlreadyAddedEvents_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing first keeps repeated toggles from duplicating nodes. Non-configured events
            // are re-added every time, and configured ones only while the box is checked.
            eventTree.Nodes.Clear();
            AddEventCollectionToEventTree(NonConfiguredEventList, false);

            if (checkBoxShowAlreadyAddedEvents.Checked)
            {
                AddEventCollectionToEventTree(ConfiguredEventList, true);
            }

            if (eventTree.Nodes.Count > 0)
            {
                eventTree.Nodes[0].Selected = true;
                eventTree.Focus();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK is the accept button, so Enter runs btnOK_Click. Cancel is both the cancel button and
        /// a Cancel-result button, so Esc closes with DialogResult.Cancel. The tree sorts its nodes
        /// in ascending order.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectDriverEvent));
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.eventTree = new VideoOS.Administration.Controls.EventTree();
            this.checkBoxShowAlreadyAddedEvents = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.eventTree)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // eventTree
            // 
            resources.ApplyResources(this.eventTree, "eventTree");
            this.eventTree.HideSelection = false;
            this.eventTree.Name = "eventTree";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.eventTree.Override = override1;
            this.eventTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.eventTree.ShowLines = false;
            this.eventTree.ShowRootLines = false;
            // 
            // checkBoxShowAlreadyAddedEvents
            // 
            resources.ApplyResources(this.checkBoxShowAlreadyAddedEvents, "checkBoxShowAlreadyAddedEvents");
            this.checkBoxShowAlreadyAddedEvents.Name = "checkBoxShowAlreadyAddedEvents";
            this.checkBoxShowAlreadyAddedEvents.UseVisualStyleBackColor = true;
            this.checkBoxShowAlreadyAddedEvents.CheckedChanged += new System.EventHandler(this.checkBoxShowAlreadyAddedEvents_CheckedChanged);
            // 
            // DialogSelectDriverEvent
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.checkBoxShowAlreadyAddedEvents);
            this.Controls.Add(this.eventTree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSelectDriverEvent";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogSelectDriverEvent_Load);
            ((System.ComponentModel.ISupportInitialize)(this.eventTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private VideoOS.Administration.Controls.EventTree eventTree;
        private System.Windows.Forms.CheckBox checkBoxShowAlreadyAddedEvents;
    }

    /// <summary>
    /// The dialog's texts; its resource designer stands nowhere, so they are literal English (as the
    /// other dialogs without a designer). btnOK_Click formats AlreadyConfiguredEventText with an
    /// empty name to strip it again.
    /// </summary>
    internal static class DialogSelectDriverEventResources
    {
        internal const string AlreadyConfiguredEventText = "{0} (already added)";

        /// <summary>
        /// {0} is the hardware name and {1} the event's resolved display name.
        /// </summary>
        internal const string DriverNameWithPrependedHardwareNameFormat = "{0} - {1}";
    }
}
