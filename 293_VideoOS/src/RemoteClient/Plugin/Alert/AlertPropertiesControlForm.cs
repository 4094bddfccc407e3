/*
 * Lets the user pick which event sources feed an alert view item and manage named external
 * configuration programs for it. On load, and again whenever the plugin reports a changed source
 * list, the named paths are read from the view item. The source tree is then rebuilt by asking
 * each server's admin web service which of its sources use the analytics provider. Checking a
 * source, choosing one in the combo box or changing the path list writes back to the view item and
 * raises UpdateEvent. Add and Edit open a setupConfigurationForm bound to this control, and
 * Configure starts the selected program.
 */
using ZaldaDex;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ConfigureButton;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using VideoOS.Transact.Webservice;
using System.ServiceModel;
using VideoOS.Transact.AdminService;
using VideoOS.RemoteClient.Plugin.Alert.Properties;
using System.Text.RegularExpressions;

namespace VideoOS.RemoteClient.Plugin.Alert
{
    /// <summary>
    /// Wraps a source so the combo box shows its name through ToString, while the selected item
    /// still carries the whole source.
    /// </summary>
    public class SourceComboBoxItem
    {
        public WSTransactSource _source;

        public SourceComboBoxItem(WSTransactSource source)
        {
            _source = source;
        }

        public override string ToString()
        {
            return _source.Name;
        }
    }

    /// <summary>
    /// Wraps a source for a tree node; InitSourceTree uses it only for the node text and stores the
    /// source id in the node's Tag.
    /// </summary>
    public class SourceTreeItem
    {
        public WSTransactSource _source;

        public SourceTreeItem(WSTransactSource source)
        {
            _source = source;
        }

        public override string ToString()
        {
            return _source.Name;
        }
    }

    public class AlertPropertiesControlForm : ContentPropertiesControlFormBase
    {
        readonly TransactViewItem _viewItem;

        private UltraTree _sourceTree;
        private ComboBox _sourcesComboBox;
        private Label _sourceLabel;

        List<WSTransactSource> _ativeSources = new List<WSTransactSource>();
        /// <summary>
        /// Parallel lists: the id and the name at the same index belong to the same checked source.
        /// InitSourceTree replaces both before a rebuild, and AfterCheck copies them onto the view
        /// item.
        /// </summary>
        List<Guid> _sourceIds = new List<Guid>();
        List<string> _sourceNames = new List<String>();
        /// <summary>
        /// True while InitSourceTree builds the tree, so check changes are only collected and not
        /// pushed to the view item.
        /// </summary>
        private bool _init;

        private Button Configure_button;
        private ComboBox Path_box;
        private Button Delete_button;
        private Button Edit_button;

        /// <summary>
        /// Maps a name shown in Path_box to a program path; _confArgs maps the same name to its
        /// command-line arguments, and a name may have no arguments entry.
        /// </summary>
        private Dictionary<string, string> _path = new Dictionary<string, string>();
        private Dictionary<string, string> _confArgs = new Dictionary<string, string>();
        private string _selected = "";
        private setupConfigurationForm sf;
        private Button Add_button;
        private Label label1;
        protected TransactPluginBase _pluginInstance;

        public AlertPropertiesControlForm()
            :base()
        {
            _pluginInstance = null; 
            this.InitializeComponent();
        }

        public AlertPropertiesControlForm(TransactViewItem viewItem, TransactPluginBase pluginInstance)
            : base()
        {
            _viewItem = viewItem;
            // The resource base name is the assembly name plus .resources.Strings, looked up in
            // this same assembly.
            _stringResourceManager = new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
            _pluginInstance = pluginInstance;
            this.InitializeComponent();
        }

        /// <summary> 
        /// The current ViewItem.
        /// </summary>
        public TransactViewItem ViewItem { get { return _viewItem; } }

        public Dictionary<string, string> Path { get => _path; set => _path = value; }
        public Dictionary<string, string> ConfArgs { get => _confArgs; set => _confArgs = value; }
        /// <summary>
        /// Setting Selected also moves Path_box to that name, keeping the field and the combo box
        /// in step.
        /// </summary>
        public string Selected { get => _selected; set { _selected = value; this.Path_box.SelectedItem = _selected; this.Path_box.Text = _selected; } }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the subscription made in the Load handler.
                _pluginInstance.SourceListUpdatedEvent -= TransactPluginBase_SourceListUpdatedEvent;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void Close()
        {
            _sourceTree.Dispose();
            _pluginInstance.SourceListUpdatedEvent -= TransactPluginBase_SourceListUpdatedEvent;
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertPropertiesControlForm));
            this._sourceTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this._sourcesComboBox = new System.Windows.Forms.ComboBox();
            this._sourceLabel = new System.Windows.Forms.Label();
            this.Configure_button = new System.Windows.Forms.Button();
            this.Path_box = new System.Windows.Forms.ComboBox();
            this.Delete_button = new System.Windows.Forms.Button();
            this.Edit_button = new System.Windows.Forms.Button();
            this.Add_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._sourceTree)).BeginInit();
            this.SuspendLayout();
            // 
            // _sourceTree
            // 
            resources.ApplyResources(this._sourceTree, "_sourceTree");
            this._sourceTree.ImagePadding = 1;
            this._sourceTree.Name = "_sourceTree";
            this._sourceTree.SettingsKey = "";
            this._sourceTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this._sourceTree_AfterCheck);
            this._sourceTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this._sourceTree_AfterSelect);
            // 
            // _sourcesComboBox
            // 
            this._sourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._sourcesComboBox, "_sourcesComboBox");
            this._sourcesComboBox.Name = "_sourcesComboBox";
            this._sourcesComboBox.SelectedIndexChanged += new System.EventHandler(this._sourcesComboBox_SelectedIndexChanged);
            // 
            // _sourceLabel
            // 
            resources.ApplyResources(this._sourceLabel, "_sourceLabel");
            this._sourceLabel.Name = "_sourceLabel";
            // 
            // Configure_button
            // 
            resources.ApplyResources(this.Configure_button, "Configure_button");
            this.Configure_button.Name = "Configure_button";
            this.Configure_button.UseVisualStyleBackColor = true;
            this.Configure_button.Click += new System.EventHandler(this.Configure_button_Click);
            // 
            // Path_box
            // 
            this.Path_box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Path_box, "Path_box");
            this.Path_box.FormattingEnabled = true;
            this.Path_box.Name = "Path_box";
            this.Path_box.SelectedIndexChanged += new System.EventHandler(this.Path_box_SelectedIndexChanged);
            // 
            // Delete_button
            // 
            resources.ApplyResources(this.Delete_button, "Delete_button");
            this.Delete_button.Name = "Delete_button";
            this.Delete_button.UseVisualStyleBackColor = true;
            this.Delete_button.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // Edit_button
            // 
            resources.ApplyResources(this.Edit_button, "Edit_button");
            this.Edit_button.Name = "Edit_button";
            this.Edit_button.UseVisualStyleBackColor = true;
            this.Edit_button.Click += new System.EventHandler(this.Edit_button_Click);
            // 
            // Add_button
            // 
            resources.ApplyResources(this.Add_button, "Add_button");
            this.Add_button.Name = "Add_button";
            this.Add_button.UseVisualStyleBackColor = true;
            this.Add_button.Click += new System.EventHandler(this.button4_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AlertPropertiesControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Add_button);
            this.Controls.Add(this.Edit_button);
            this.Controls.Add(this.Delete_button);
            this.Controls.Add(this.Path_box);
            this.Controls.Add(this.Configure_button);
            this.Controls.Add(this._sourceLabel);
            this.Controls.Add(this._sourceTree);
            this.Name = "AlertPropertiesControlForm";
            this.Load += new System.EventHandler(this.AlertPropertiesControlForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._sourceTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void _sourceTree_AfterCheck(object sender, NodeEventArgs e)
        {
            // Level-1 nodes are sources and level-0 nodes are servers. A null e, as passed at the
            // end of InitSourceTree, skips straight to the write-back below.
            if ((e != null) && (e.TreeNode.Level==1))
            {
                switch (e.TreeNode.CheckedState)
                {
                    case CheckState.Checked:
                        {
                            // Tag holds the source Guid set in InitSourceTree, rebuilt here from
                            // its string form.
                            _sourceIds.Add(new Guid(e.TreeNode.Tag.ToString()));
                            _sourceNames.Add(e.TreeNode.Text);
                            break;
                        }
                    case CheckState.Unchecked:
                        {
                            // The position is taken from the view item's id list, and the same
                            // position is removed from both local lists so ids and names stay
                            // aligned.
                            int index = this.ViewItem.SourceIds.IndexOf(new Guid(e.TreeNode.Tag.ToString()));
                            _sourceIds.RemoveAt(index);
                            _sourceNames.RemoveAt(index);
                            break;
                        }
                }
            }
            // During a rebuild the lists are only filled; the final call with _init false
            // publishes them once.
            if (!_init)
            {
                this.ViewItem.SourceNames = _sourceNames;
                this.ViewItem.SourceIds = _sourceIds;
                FireUpdateEvent();
            }
        }

        /// <summary>
        /// Event that occurs when the any content view items are modified.
        /// </summary>
        public event EventHandler UpdateEvent;
        protected virtual void FireUpdateEvent()
        {
            if (UpdateEvent != null)
                UpdateEvent(this, new EventArgs());
        }

        private void _sourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means no source matched; the view item is left unchanged, but
            // UpdateEvent still fires.
            if (_sourcesComboBox.SelectedIndex != -1)
            {
                WSTransactSource source = ((SourceComboBoxItem)_sourcesComboBox.SelectedItem)._source;
                if (source != null)
                {
                    this.ViewItem.SourceId = source.Id;
                    this.ViewItem.SourceName = source.Name;
                }
            }
            FireUpdateEvent();
        }

        /// <summary>
        /// Fills the combo box with every plugin source and selects the one whose id equals the
        /// view item's SourceId, or clears the selection when none does. Changing the selection can
        /// raise SelectedIndexChanged and so UpdateEvent.
        /// </summary>
        private void InitSourceList()
        {
            _sourcesComboBox.Items.Clear();
            SourceComboBoxItem matchItem = null;

            foreach (WSTransactSource source in _pluginInstance.Sources)
            {
                SourceComboBoxItem item = new SourceComboBoxItem(source);
                _sourcesComboBox.Items.Add(item);

                if (source.Id == this.ViewItem.SourceId)
                {
                    matchItem = item;
                }
            }

            if (matchItem == null)
            {
                _sourcesComboBox.SelectedIndex = -1;
            }
            else
            {
                _sourcesComboBox.SelectedItem = matchItem;
            }
        }

        /// <summary>
        /// Returns the Base64 text of the MD5 hash of the id's UTF-8 bytes; the hash is 16 bytes,
        /// so the result is 24 characters.
        /// </summary>
        private string EncryptTransactID(string id)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] tdesKey = System.Text.Encoding.UTF8.GetBytes(id);
            byte[] tdesKeyHash = md5Hasher.ComputeHash(tdesKey);
            md5Hasher.Clear();
            return Convert.ToBase64String(tdesKeyHash);
        }
        private void InitSourceTree()
        {
            _init = true;
            _sourceTree.Nodes.Clear();
            _sourceIds = new List<Guid>();
            _sourceNames = new List<String>();

            string base64TID = null;
            UltraTreeNode server;

            // One binding is shared by every admin client, with the receive limit raised to
            // 2097152 bytes (2 MiB) from the 65536-byte default.
            BasicHttpBinding bh = new BasicHttpBinding();
            bh.MaxReceivedMessageSize = 2097152;

            foreach (string serverHost in _pluginInstance.Servers)
            {
                server = _sourceTree.Nodes.Add(serverHost);
                // Each server node starts red and turns green once at least one analytics source
                // is added under it.
                server.Override.NodeAppearance.ForeColor = Color.Red;

                try
                {
                    string serverHost2 = System.Text.RegularExpressions.Regex.Replace(serverHost, @"^(?<proto>\w+://)?(?<host>[^/]+?)(?<port>:\d+)?/.+$", "${proto}${host}${port}/Admin");
                    EndpointAddress epAdmin = new EndpointAddress(serverHost2);
                    TransactAdminWebServiceClient admin = new TransactAdminWebServiceClient(bh, epAdmin);
                    // The hashed admin service id is passed as the first argument of each later
                    // call to this server.
                    base64TID = EncryptTransactID(admin.GetId().ToString());

                    foreach (WSTransactSource source in this._pluginInstance.Sources)
                    {
                        // Only sources whose URL equals this server string exactly are listed
                        // under it.
                        if (_pluginInstance.GetSourceUrl(source.Id) == serverHost)
                        {
                            // The provider name is compared without regard to case.
                            if (admin.GetProviderForSource(base64TID, source.Id).Name.Equals("Analytics Transact provider", StringComparison.OrdinalIgnoreCase))
                            {
                                SourceTreeItem item = new SourceTreeItem(source);
                                UltraTreeNode sourceNode = server.Nodes.Add(item.ToString());
                                sourceNode.Tag = item._source.Id;
                                sourceNode.Override.NodeStyle = NodeStyle.CheckBox;
                                server.Override.NodeAppearance.ForeColor = Color.Green;


                                // Restores the saved check state. If AfterCheck runs here, _init
                                // is still true, so only the local lists change.
                                if (this.ViewItem.SourceIds.Contains(item._source.Id))
                                    sourceNode.CheckedState = CheckState.Checked;
                            }
                        }
                    }
                }
                catch
                {
                    // A failure on one server, such as an unreachable admin service, leaves its
                    // node with the sources added before the error, and the loop moves on to the
                    // next server.
                    continue;
                }
            }

            // Clearing _init and calling the handler with no event arguments pushes the rebuilt
            // lists to the view item and raises UpdateEvent once.
            _init = false;
            _sourceTree_AfterCheck(null, null);
        }

        private void initConfiguration()
        {
            this._path = this.ViewItem.Path;
            this._confArgs = this.ViewItem.ConfArgs;

            // After this loop _selected holds the last key in enumeration order; with an empty
            // Path it keeps its previous value.
            foreach(KeyValuePair<string,string> p in this.Path)
            {
                this._selected = p.Key;  
            }

            this.Path_box.Items.Clear();
            foreach (KeyValuePair<string, string> p in this.Path)
            {
                this.Path_box.Items.Add(p.Key);
            }

            // An empty _selected leaves Path_box without a selection.
            if(this.Selected != "")
            {
                this.Path_box.SelectedItem = this.Selected;
            }
        }

        private void AlertPropertiesControlForm_Load(object sender, EventArgs e)
        {
            initConfiguration();
            InitSourceTree();
            // The subscription is made after the first build; each later source-list change reruns
            // both initialisations.
            this._pluginInstance.SourceListUpdatedEvent +=new SourcesListUpdatedEventHandler(TransactPluginBase_SourceListUpdatedEvent);
        }

        private void TransactPluginBase_SourceListUpdatedEvent(object sender, EventArgs e)
        {
            initConfiguration();
            InitSourceTree();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // && binds tighter than ||, so a new form opens when none exists or the existing one
            // is hidden; otherwise the open form is brought to the front.
            if ((this.sf != null) && !this.sf.Visible || this.sf == null)
            {
                this.sf = new setupConfigurationForm(this, "Add");
                this.sf.Show();
            }
            else this.sf.Activate();
        }

        public void updatePathBox()
        {
            this.Path_box.Items.Clear();
            foreach (KeyValuePair<string,string> p in Path)
            {
                this.Path_box.Items.Add(p.Key);
            }
            if (this.Selected != "")
            {
                this.Path_box.SelectedItem = this.Selected;
            }
            // Publishes both dictionaries to the view item before raising UpdateEvent.
            this.ViewItem.ConfArgs = this.ConfArgs;
            this.ViewItem.Path = this.Path;

            FireUpdateEvent();
        }

        private void Configure_button_Click(object sender, EventArgs e)
        {
            try
            {
                if ((this.Path_box.SelectedItem != null) && this.Path_box.SelectedItem.ToString() != "")
                {

                    string arg = "";
                    // A name missing from _path throws here, and the catch below shows the same
                    // error message as for a failed Process.Start.
                    string path = this._path[this.Path_box.SelectedItem.ToString()];
                    // Arguments are optional; without an entry the program starts with an empty
                    // argument string.
                    if (this._confArgs.ContainsKey(this.Path_box.SelectedItem.ToString()))
                    {
                        arg = this._confArgs[this.Path_box.SelectedItem.ToString()];
                    }
                    Process.Start(new ProcessStartInfo(this._path[this.Path_box.SelectedItem.ToString()])
                    {
                        Arguments = arg,
                        FileName = path,
                    });
                }
            }
            catch
            {
                MessageBox.Show(Resources.PropertiesFormConfErrorText);
            }
        }

        private void Edit_button_Click(object sender, EventArgs e)
        {
            if ((this.Path_box.SelectedItem != null) && this.Path_box.SelectedItem.ToString() != "")
            {
                // Same window handling as Add, but in Edit mode and only when an entry is
                // selected.
                if ((this.sf != null) && !this.sf.Visible || this.sf == null)
                {
                    this.sf = new setupConfigurationForm(this, "Edit");
                    this.sf.Show();
                }
                else this.sf.Activate();
            }
        }

        private void Delete_button_Click(object sender, EventArgs e)
        {
            if ((this.Path_box.SelectedItem != null) && this.Path_box.SelectedItem.ToString() != "")
            {
                // The name is removed from both dictionaries and the combo box. If entries remain,
                // the first becomes the selection, and updatePathBox then rebuilds the list and
                // publishes the change.
                this.Path.Remove(this.Path_box.SelectedItem.ToString());
                this.ConfArgs.Remove(this.Path_box.SelectedItem.ToString());
                this.Path_box.Items.Remove(this.Path_box.SelectedItem);
                if (this.Path_box.Items.Count > 0)
                {
                    this._selected = this.Path_box.Items[0].ToString();
                }
                this.updatePathBox();
            }
        }

        private void Path_box_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Path_box.SelectedItem != null)
            {
                // Keeps _selected in step with the user's choice; a null selection leaves the
                // previous name in place.
                this._selected = this.Path_box.SelectedItem.ToString();
            }
        }

        private void _sourceTree_AfterSelect(object sender, SelectEventArgs e)
        {
        }
    }
}
