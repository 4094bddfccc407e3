/*
 * WinForms view of the alerts panel, holding a drop-down tree of alert groups and types, a button
 * that requests occurrences, a two-column occurrence list and a retrieving label. It holds no data
 * logic. It raises GetAlertsEvent with the selected node's Tag on a button click and
 * AlertOccurenceSelectedEvent when a row is picked. The owning controller fills the tree through
 * AlertsDropDownTreeControl and the list through SetAlertOccurences. Tree icons are static fields
 * loaded once from embedded resources and shared by every instance.
 */
namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinTree;
    using VideoOS.RemoteClient.Application.UI.Common;

    /// <summary>
	/// Summary description for AlertsPanelControl.
	/// </summary>
    internal class AlertsPanelControlForm : PanelControlFormBase
    {
        /// <summary>
        /// Enabled only while the tree selection is a node with a Tag, as kept by the
        /// selection-changed handler; its initial state comes from the designer resources.
        /// </summary>
        private Button _getListButton;
        private System.Windows.Forms.Label label1;
        private DropDownTreeControl _alertsDropDownTreeControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set by the static constructor and read by AlertsPanelControl when it creates tree nodes.
        /// </summary>
        public static Image TreeImageGroupClosed;
        public static Image TreeImageGroupOpen;
        /// <summary>
        /// Each row's Tag holds the AlertOccurence it shows, which the selection handlers cast
        /// back.
        /// </summary>
        private ListView _alarmsOccurencesListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label _retrievingAlertsLabel;
        public static Image TreeImageAlert;


        /// <summary>
        /// Runs once before the type is first used. If a resource name is not found, the image load
        /// throws here and the type becomes unusable through a TypeInitializationException.
        /// </summary>
        static AlertsPanelControlForm()
        {
            // Load tree images
            System.Reflection.Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = execAssembly.GetName().Name;
            // Manifest resource names are the assembly name plus the folder path, with the spaces
            // of the file names kept as they are.
            TreeImageGroupClosed = Image.FromStream(execAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.AlertsPanelControl.resources.Folder Closed Flat 16 n p.png"));
            TreeImageGroupOpen = Image.FromStream(execAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.AlertsPanelControl.resources.Folder Open Flat 16 n p.png"));
            TreeImageAlert = Image.FromStream(execAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.AlertsPanelControl.resources.Alert 16 n p.png"));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AlertsPanelControlForm()
            : base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.AlertsPanelControl.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            // Must run before the next lines, because it creates _alertsDropDownTreeControl and
            // the designer sets DefaultText to null.
            InitializeComponent();
            // Set the caption of the panel
            Caption = AlertsPanelControlResources.ControlCaptionText;
            // Overrides the designer's null with the prompt the tree shows while nothing is
            // selected.
            _alertsDropDownTreeControl.DefaultText = AlertsPanelControlResources.SelectAlert;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertsPanelControlForm));
            this._getListButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._alertsDropDownTreeControl = new VideoOS.RemoteClient.Application.UI.Common.DropDownTreeControl();
            this._alarmsOccurencesListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this._retrievingAlertsLabel = new System.Windows.Forms.Label();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._retrievingAlertsLabel);
            this._contentsPanel.Controls.Add(this._getListButton);
            this._contentsPanel.Controls.Add(this._alarmsOccurencesListView);
            this._contentsPanel.Controls.Add(this._alertsDropDownTreeControl);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _getListButton
            // 
            resources.ApplyResources(this._getListButton, "_getListButton");
            this._getListButton.Name = "_getListButton";
            this._getListButton.Click += new System.EventHandler(this._fireButton_Click);
            this._getListButton.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1Alert";
            // 
            // _alertsDropDownTreeControl
            // 
            this._alertsDropDownTreeControl.DefaultText = null;
            resources.ApplyResources(this._alertsDropDownTreeControl, "_alertsDropDownTreeControl");
            this._alertsDropDownTreeControl.Name = "_alertsDropDownTreeControl";
            this._alertsDropDownTreeControl.Nodes = ((TreeNodesCollection)(resources.GetObject("_alertsDropDownTreeControl.Nodes")));
            this._alertsDropDownTreeControl.TreeSortType = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this._alertsDropDownTreeControl.NodeSelectionChangedEvent += new System.EventHandler(this._eventDropDownTreeControl_NodeSelectionChangedEvent);
            this._alertsDropDownTreeControl.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // _alarmsOccurencesListView
            // 
            this._alarmsOccurencesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this._alarmsOccurencesListView, "_alarmsOccurencesListView");
            this._alarmsOccurencesListView.FullRowSelect = true;
            this._alarmsOccurencesListView.MultiSelect = false;
            this._alarmsOccurencesListView.Name = "_alarmsOccurencesListView";
            this._alarmsOccurencesListView.UseCompatibleStateImageBehavior = false;
            this._alarmsOccurencesListView.View = System.Windows.Forms.View.Details;
            this._alarmsOccurencesListView.SelectedIndexChanged += new System.EventHandler(this._alarmsOccurencesListView_SelectedIndexChanged);
            this._alarmsOccurencesListView.Click += new System.EventHandler(this._alarmsOccurencesListView_Click);
            this._alarmsOccurencesListView.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // _retrievingAlertsLabel
            // 
            this._retrievingAlertsLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._retrievingAlertsLabel, "_retrievingAlertsLabel");
            this._retrievingAlertsLabel.Name = "_retrievingAlertsLabel";
            // 
            // AlertsPanelControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Name = "AlertsPanelControlForm";
            this.Controls.SetChildIndex(this._contentsPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Delegate handler to GetAlertsEvent
        /// </summary>
        public delegate void GetAlertsEventHandler(object sender, GetAlertsEventArgs e);
        /// <summary>
        /// Event for AlertsPanelControl
        /// </summary>
        public event GetAlertsEventHandler GetAlertsEvent;
        /// <summary>
        /// Fires the GetAlertsEvent event.
        /// </summary>
        /// <param name="e">The EventArgs to the event.</param>
        protected virtual void FireGetAlertsEvent(GetAlertsEventArgs e)
        {
            // Raises the event only when at least one handler is subscribed.
            if (GetAlertsEvent != null)
                GetAlertsEvent(this, e);
        }


        /// <summary>
        /// Delegate handler to AlertOccurenceSelectedEvent
        /// </summary>
        public delegate void AlertOccurenceSelectedEventHandler(object sender, AlertOccurenceSelectedEventArgs e);
        /// <summary>
        /// Event for AlertsPanelControl
        /// </summary>
        public event AlertOccurenceSelectedEventHandler AlertOccurenceSelectedEvent;
        /// <summary>
        /// Fires the AlertOccurenceSelectedEvent event.
        /// </summary>
        /// <param name="e">The EventArgs to the event.</param>
        protected virtual void FireAlertOccurenceSelectedEvent(AlertOccurenceSelectedEventArgs e)
        {
            if (AlertOccurenceSelectedEvent != null)
                AlertOccurenceSelectedEvent(this, e);
        }


        /// <summary>
        /// Gets the DropDownTreeControl for the alerts
        /// </summary>
        public DropDownTreeControl AlertsDropDownTreeControl
        {
            get
            {
                return _alertsDropDownTreeControl;
            }
        }


        /// <summary>
        /// Sets the text feedback to the user to indicate that the alerts are currently being retrieved
        /// </summary>
        public bool ShowRetrievingAlertsText
        {
            // Write-only; the controller shows the label when it sends a request and hides it when
            // results arrive or the tree is rebuilt.
            set
            {
                _retrievingAlertsLabel.Visible = value;
            }
        }

        #region Event handlers

        /// <summary>
        /// Does nothing when no node is selected or the node has no Tag; otherwise it passes the
        /// Tag itself, not the node, to subscribers.
        /// </summary>
        private void _fireButton_Click(object sender, EventArgs e)
        {
            UltraTreeNode node = _alertsDropDownTreeControl.SelectedNode;
            if (node != null && node.Tag != null)
            {
                FireGetAlertsEvent(new GetAlertsEventArgs(node.Tag));
            }
        }
        /// <summary>
        /// Keeps the button enabled in step with the selection, so a click always has a tagged node
        /// to send.
        /// </summary>
        private void _eventDropDownTreeControl_NodeSelectionChangedEvent(object sender, EventArgs e)
        {
            UltraTreeNode node = _alertsDropDownTreeControl.SelectedNode;
            if (node != null && node.Tag != null)
            {
                _getListButton.Enabled = true;
                return;
            }
            _getListButton.Enabled = false;
        }

        /// <summary>
        /// Both this handler and the Click handler raise the event. A click on a new row can
        /// therefore raise it twice with the same occurrence, while a click on the row already
        /// selected raises it once, through Click.
        /// </summary>
        private void _alarmsOccurencesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_alarmsOccurencesListView.SelectedItems.Count > 0)
            {
                // An alert has been selected, fire a AlertOccurenceSelectedEvent event
                FireAlertOccurenceSelectedEvent(new AlertOccurenceSelectedEventArgs((AlertOccurence)_alarmsOccurencesListView.SelectedItems[0].Tag));
            }
        }
        /// <summary>
        /// Lets a second click on an already selected row raise the event again, even though the
        /// selection did not change.
        /// </summary>
        private void _alarmsOccurencesListView_Click(object sender, EventArgs e)
        {
            if (_alarmsOccurencesListView.SelectedItems.Count > 0)
            {
                // An alert has been selected, fire a AlertOccurenceSelectedEvent event
                FireAlertOccurenceSelectedEvent(new AlertOccurenceSelectedEventArgs((AlertOccurence)_alarmsOccurencesListView.SelectedItems[0].Tag));
            }
        }
        #endregion

        /// <summary>
        /// Sets list of alert occurences to be shown in the alertlist
        /// </summary>
        /// <param name="alertOccurences"></param>
        public void SetAlertOccurences(AlertOccurence[] alertOccurences)
        {
            // Existing rows are always removed first, so an empty array simply clears the list.
            _alarmsOccurencesListView.Items.Clear();
            // Remove '/' or '-' since it is included in yyyyMMdd which will show up in the listpanel because of the
            // starting year and ending day (yyyy ........... dd).
            string datePattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            // Year letters are removed from the culture's short date pattern, then one separator
            // is trimmed from each end. Example: "yyyy-MM-dd" with separator "-" becomes "-MM-dd",
            // then "MM-dd". "M/d/yyyy" with "/" becomes "M/d/", then "M/d".
            datePattern = datePattern.Replace("y", "");
            datePattern = datePattern.Replace("Y", "");

            // Only the culture's date separator is trimmed, and at most one occurrence at each
            // end.
            if (datePattern.StartsWith(System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator))
            {
                datePattern = datePattern.Remove(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.Length);
            }
            if (datePattern.EndsWith(System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator))
            {
                datePattern = datePattern.Remove(datePattern.Length - System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.Length, System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.Length);
            }
            foreach (AlertOccurence alertOccurence in alertOccurences)
            {
                // The second column joins the trimmed date with the culture's long time, so each
                // row shows month, day and time but no year.
                ListViewItem lvi = new ListViewItem(new string[] { alertOccurence.AlertName, alertOccurence.AlertTime.ToString(datePattern) + " " + alertOccurence.AlertTime.ToLongTimeString() });
                lvi.Tag = alertOccurence;
                _alarmsOccurencesListView.Items.Add(lvi);
            }
        }

        #region Public classes
        /// <summary>
        /// EventArgs class for the GetAlertsEvent
        /// </summary>
        public class GetAlertsEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the tree node's Tag as a plain object; the controller expects it to be a
            /// TaggedItem.
            /// </summary>
            protected object _alert;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="theAlert"></param>
            public GetAlertsEventArgs(object theAlert)
            {
                _alert = theAlert;
            }


            /// <summary>
            /// Gets and sets the alert
            /// </summary>
            public virtual object Alert
            {
                get
                {
                    return _alert;
                }
                set
                {
                    _alert = value;
                }
            }
        }


        /// <summary>
        /// EventArgs class for the AlertOccurenceSelectedEvent
        /// </summary>
        public class AlertOccurenceSelectedEventArgs : EventArgs
        {
            protected AlertOccurence _alertOccurence;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="alertOccurence"></param>
            public AlertOccurenceSelectedEventArgs(AlertOccurence alertOccurence)
            {
                _alertOccurence = alertOccurence;
            }


            /// <summary>
            /// Gets or sets the AlertOccurence
            /// </summary>
            public virtual AlertOccurence AlertOccurence
            {
                get
                {
                    return _alertOccurence;
                }
                set
                {
                    _alertOccurence = value;
                }
            }
        }


        /// <summary>
        /// Class indicating an alert and the time that occured
        /// </summary>
        public class AlertOccurence
        {
            /// <summary>
            /// Shown in the first column of the list.
            /// </summary>
            public string AlertName;
            /// <summary>
            /// Formatted into the second column; on selection the controller passes it to
            /// SetBrowseTime.
            /// </summary>
            public DateTime AlertTime;


            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="alertName"></param>
            /// <param name="alertTime"></param>
            public AlertOccurence(string alertName, DateTime alertTime)
            {
                AlertName = alertName;
                AlertTime = alertTime;
            }
        }
        #endregion
    }
}
