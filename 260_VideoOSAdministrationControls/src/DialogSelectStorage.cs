/*
 * Lets the user pick one recording storage from a list built from the sequence given to the
 * constructor, with each list item holding its storage in Tag. The first item is preselected. OK
 * is enabled only while an item is selected. OK or a double-click copies the selected item's
 * storage into SelectedStorage and closes the dialog with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Dialog for selecting a storage.
    /// </summary>
    public class DialogSelectStorage : Form
    {
        /// <summary>
        /// A copy of the storages passed in; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private readonly List<RecordingStorage> _recordingStorages;
        /// <summary>
        /// Gets the selected storage.
        /// </summary>
        /// <remarks>Only have a value if the dialog result is DialogResult.OK</remarks>
        public RecordingStorage SelectedStorage { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogSelectStorage"/> class.
        /// </summary>
        public DialogSelectStorage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogSelectStorage"/> class.
        /// </summary>
        /// <param name="recordingStorages">Enumerator giving the recording storages.</param>
        public DialogSelectStorage(IEnumerable<RecordingStorage> recordingStorages) : this()
        {
            // The sequence is enumerated once here, and a null argument makes the List constructor
            // throw.
            _recordingStorages = new List<RecordingStorage>(recordingStorages);
            _recordingStorages.ForEach(AddStorage);
            // Preselecting the first item means OK starts enabled whenever at least one storage
            // exists.
            if(listViewStorages.Items.Count > 0) listViewStorages.Items[0].Selected = true;
        }

        private void AddStorage(RecordingStorage recordingStorage)
        {
            try
            {
                // Image index 0 is the only image in imageListStorage.
                ListViewItem lvi = new ListViewItem(recordingStorage.Name, 0);
                lvi.Tag = recordingStorage;
                listViewStorages.Items.Add(lvi);
            }
            catch (VmoException)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears any earlier choice and sets OK from the selection made in the constructor.
        /// </summary>
        private void DialogSelectStorage_Load(object sender, EventArgs e)
        {
            SelectedStorage = null;
            btnOK.Enabled = listViewStorages.SelectedItems.Count > 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Takes the one selected item (MultiSelect is off); with nothing selected, no storage
            // is chosen.
            if (listViewStorages.SelectedItems.Count == 0) return;
            // Tag holds the RecordingStorage set in AddStorage, so the cast matches the stored
            // object.
            SelectedStorage = (RecordingStorage) listViewStorages.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void listViewStorages_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            btnOK.Enabled = listViewStorages.SelectedItems.Count > 0;
        }

        private void listViewStorages_DoubleClick(object sender, EventArgs e)
        {
            // A double-click reuses the OK path, including its guard for an empty selection; the
            // handler does not read its arguments.
            btnOK_Click(this, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: MultiSelect is off so at most one item is selected, and HideSelection
        /// is off so the selection stays visible when the list loses focus.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectStorage));
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.listViewStorages = new System.Windows.Forms.ListView();
            this.imageListStorage = new System.Windows.Forms.ImageList(this.components);
            this.seperatorLine = new System.Windows.Forms.Label();
            this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += btnCancel_Click;
            // 
            // listViewStorages
            // 
            resources.ApplyResources(this.listViewStorages, "listViewStorages");
            this.listViewStorages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewStorages.FullRowSelect = true;
            this.listViewStorages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewStorages.HideSelection = false;
            this.listViewStorages.MultiSelect = false;
            this.listViewStorages.Name = "listViewStorages";
            this.listViewStorages.SmallImageList = this.imageListStorage;
            this.listViewStorages.UseCompatibleStateImageBehavior = false;
            this.listViewStorages.View = System.Windows.Forms.View.Details;
            this.listViewStorages.ItemSelectionChanged += listViewStorages_ItemSelectionChanged;
            this.listViewStorages.DoubleClick += listViewStorages_DoubleClick;
            // 
            // imageListStorage
            // 
            this.imageListStorage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStorage.ImageStream")));
            this.imageListStorage.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStorage.Images.SetKeyName(0, "almindeligdatabase-16x16.png");
            // 
            // seperatorLine
            // 
            resources.ApplyResources(this.seperatorLine, "seperatorLine");
            this.seperatorLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.seperatorLine.Name = "seperatorLine";
            // 
            // logoHorizontalResizable1
            // 
            resources.ApplyResources(this.logoHorizontalResizable1, "logoHorizontalResizable1");
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // DialogSelectStorage
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.logoHorizontalResizable1);
            this.Controls.Add(this.seperatorLine);
            this.Controls.Add(this.listViewStorages);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSelectStorage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += DialogSelectStorage_Load;
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private UltraButton btnOK;
        private UltraButton btnCancel;
        private ListView listViewStorages;
        private Label seperatorLine;
        private ImageList imageListStorage;
        private LogoHorizontalResizable logoHorizontalResizable1;
        private ColumnHeader columnHeader1;
    }
}
