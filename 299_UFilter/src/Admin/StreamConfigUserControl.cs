/*
 * Shows a grid of cameras, each paired with its stream configuration as editable JSON text, and
 * converts between that grid and a UFilterConfig. FillContent loads each configuration entry as
 * JSON text, and UpdateItem parses every row back and stops at the first invalid one. "Open
 * editor" waits for one live JPEG frame from the selected camera, writes it and a redirect HTML
 * page to the temp folder, and opens the page through the shell. Those temp paths are collected
 * and deleted when the control's handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using UFilterCommon;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.UI;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace UFilter.Admin
{
    /// <summary>
    /// One of the two detail tabs the item manager creates. Its rows are appended by FillContent,
    /// emptied by ClearContent and read back by UpdateItem during save.
    /// </summary>
    public class StreamConfigUserControl : AbstractUFilterUserControl
    {
        /// <summary>
        /// Data source of cameraGrid, so adding or removing items here updates the grid. Grid row
        /// indexes are used directly as indexes into this list.
        /// </summary>
        private readonly BindingList<RowItem> _rowItems = new BindingList<RowItem>();
        /// <summary>
        /// A set, so a path added twice is deleted only once. It is emptied after each cleanup
        /// pass.
        /// </summary>
        private readonly HashSet<string> _filesToCleanUp = new HashSet<string>();
        private IContainer components = null;
        private ContainerControl containerControl1;
        private Button editorButton;
        private Button addButton;
        private Button removeButton;
        private DataGridViewTextBoxColumn camera;
        private DataGridViewTextBoxColumn configuration;
        private DataGridView cameraGrid;

        public override string TabDisplayName => "ROI & Size";
        public override Image Image => Properties.Resources.RoiSettingsIcon;

        /// <summary>
        /// Null when nothing is selected. Otherwise it maps the first selected grid row to the
        /// RowItem at the same index in the bound list.
        /// </summary>
        private RowItem SelectedCameraItem =>
            cameraGrid.SelectedRows.Count == 0 ? null : _rowItems[cameraGrid.SelectedRows[0].Index];

        public StreamConfigUserControl()
        {
            InitializeComponent();
            
            // Try to remove old temp files created. Old files are files created previously and not been able to be
            // deleted due to the application is still working on them, e.g. started from log links.
            UFilterUtil.CleanupOldTempFiles();
            
            // Only the two designer columns are shown. They bind by DataPropertyName to
            // RowItem.Name (read-only) and RowItem.Configuration (editable).
            cameraGrid.AutoGenerateColumns = false;
            cameraGrid.DataSource = _rowItems;
        }

        internal override void FillContent(UFilterConfig config)
        {
            // Each entry becomes one row whose value is re-serialized to JSON text. Rows are
            // appended to whatever the list already holds.
            foreach (var item in config.StreamConfigurations.Select(streamConfiguration => new RowItem(streamConfiguration.Key)
                {
                    Configuration = JsonConvert.SerializeObject(streamConfiguration.Value)
                }))
            {
                _rowItems.Add(item);
            }
        }

        internal override void UpdateItem(UFilterConfig config)
        {
            // Moving focus off the grid ends any cell edit in progress, so text the user is still
            // typing reaches RowItem.Configuration before it is read.
            addButton.Focus();
            foreach (var rowItem in _rowItems)
            {
                try
                {
                    // An empty string would deserialize to null. Throwing here sends empty rows
                    // through the same error message as malformed JSON.
                    if (string.IsNullOrEmpty(rowItem.Configuration)) throw new JsonException();
                    // MissingMemberHandling.Error rejects JSON properties that StreamConfiguration
                    // does not have. CheckAdditionalContent rejects anything after the first JSON
                    // value, e.g. "{} {}".
                    config.StreamConfigurations.Add(rowItem.CameraId,
                        JsonConvert.DeserializeObject<StreamConfiguration>
                            (rowItem.Configuration, new JsonSerializerSettings
                            {
                                MissingMemberHandling = MissingMemberHandling.Error,
                                CheckAdditionalContent = true
                            }));
                }
                catch (JsonException)
                {
                    MessageBox.Show($"Invalid configuration for \"{rowItem.Name}\".", "Invalid configuration.",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Rethrowing stops at the first bad row. ValidateAndSaveUserControl catches
                    // the exception and returns false, so nothing is saved.
                    throw;
                }
            }
        }

        internal override void ClearContent()
        {
            _rowItems.Clear();
        }

        /// <summary>
        /// Called when we destroyed the handle for this control e.g. close tabs or closed Management Client
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            CleanupTempFiles();
        }

        private void CleanupTempFiles()
        {
            // Files already gone are skipped. A file that is still locked stays on disk, because
            // the error is swallowed and the path is dropped from the set anyway. It is left for
            // CleanupOldTempFiles the next time the control is constructed.
            foreach (var file in _filesToCleanUp.Where(File.Exists))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            _filesToCleanUp.Clear();
        }
        
        private void addButton_Click(object sender, EventArgs e)
        {
            var cameraSelector = new ItemPickerForm
            {
                KindFilter = Kind.Camera
            };
            cameraSelector.Init();
            if (cameraSelector.ShowDialog() != DialogResult.OK) return;
            var selected = cameraSelector.SelectedItem;
            // Cameras are compared by object id, keeping one row per camera so UpdateItem adds
            // each camera id once.
            if (_rowItems.Any(item => item.CameraId == selected.FQID.ObjectId))
            {
                MessageBox.Show("Camera has already been added to this configuration.", "Configuration error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                _rowItems.Add(new RowItem(selected));
                OnUserChange(sender, e);
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (cameraGrid.SelectedRows.Count == 0) return;
            var row = cameraGrid.SelectedRows[0].Index;
            _rowItems.RemoveAt(row);
            OnUserChange(sender, e);
            // Refreshes the button states for the new selection, e.g. both buttons are disabled
            // once the last row is removed.
            cameraGrid_SelectionChanged(sender, e);
        }

        private void cameraGrid_SelectionChanged(object sender, EventArgs e)
        {
            var selected = cameraGrid.SelectedRows.Count != 0;
            var cameraSelected = selected && SelectedCameraItem != null;
            removeButton.Enabled = selected;
            editorButton.Enabled = cameraSelected;
        }

        private void editorButton_Click(object sender, EventArgs e)
        {
            // The lambda runs on the UI thread up to its first await and resumes there. This lets
            // it touch Cursor and show message boxes while the click handler returns before the
            // frame arrives.
            Invoke(new Action(async () =>
            {
                var selectedItem = SelectedCameraItem;
                // A row built from a Guid whose camera lookup gave no item has a null CameraItem,
                // so there is no camera to read a frame from.
                if (selectedItem.CameraItem == null)
                {
                    MessageBox.Show($"Unable to get snapshot from camera: {selectedItem.Name}, try again later.",
                        $"Export error {selectedItem.Name}", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Cursor = Cursors.WaitCursor;
                var source = new JPEGLiveSource(selectedItem.CameraItem)
                {
                    // Set to only one fps so we don't spend to many resources on this task
                    FPS = 1,
                    Width = 0,
                    Height = 0,
                    AllowUpscaling = false,
                    ConnectTimeout = TimeSpan.FromSeconds(10)
                };
                source.Init();
                var tcs = new TaskCompletionSource<LiveSourceContent>();
                // One handler serves both events. The first content event or lost-connection
                // status detaches it and closes the source, so at most one frame is taken and the
                // task completes once.
                void ReceiveSnapshot(object o, EventArgs args)
                {
                    switch (args)
                    {
                        // A cancelled task makes the await below throw, which lands in the catch
                        // and shows the snapshot error.
                        case LiveStatusEventArgs statusArgs when (statusArgs.CurrentStatusFlags & StatusFlags.CameraConnectionLost) != 0:
                            source.LiveContentEvent -= ReceiveSnapshot;
                            source.LiveStatusEvent -= ReceiveSnapshot;
                            source.LiveModeStart = false;
                            source.Close();
                            tcs.SetCanceled();
                            break;
                        case LiveContentEventArgs eventArgs:
                            source.LiveContentEvent -= ReceiveSnapshot;
                            source.LiveStatusEvent -= ReceiveSnapshot;
                            source.LiveModeStart = false;
                            source.Close();
                            // A frame that carries an exception or has no bytes is treated like a
                            // lost connection.
                            if (eventArgs is { Exception: not null } ||
                                eventArgs.LiveContent.Content is not { Length: > 0 })
                            {
                                tcs.SetCanceled();
                            }
                            else tcs.TrySetResult(eventArgs.LiveContent);
                            break;
                        default:
                            // Any other status change leaves the handler attached, so it keeps
                            // waiting for a frame.
                            return;
                    }
                }
                // Both handlers are attached before live mode starts, so the first frame cannot
                // arrive unhandled.
                source.LiveContentEvent += ReceiveSnapshot;
                source.LiveStatusEvent += ReceiveSnapshot;
                source.LiveModeStart = true;
                
                try
                {
                    var snapshot = await tcs.Task;

                    // A fresh GUID names both the image and the page, so repeated editor opens
                    // never overwrite each other's files.
                    var guidStr = Guid.NewGuid().ToString();
                    var imagePath = UFilterUtil.WriteFileToTempDir(guidStr + ".jpg", snapshot.Content);

                    var redirectHtml = UFilterUtil.WriteStreamConfigRedirectHtmlToTemp(guidStr, imagePath, selectedItem.Configuration);

                    _filesToCleanUp.Add(imagePath);
                    _filesToCleanUp.Add(redirectHtml);

                    // With shell execute, the HTML file opens in whatever application is
                    // associated with it.
                    Process.Start(new ProcessStartInfo
                    {
                        UseShellExecute = true,
                        FileName = redirectHtml
                    });
                }
                catch (Exception)
                {
                    MessageBox.Show($"Unable to get snapshot from camera: {selectedItem.Name}, try again later.",
                        $"Export error {selectedItem.Name}", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success, on cancellation and on failure, so the wait cursor never
                    // stays on screen.
                    Cursor = Cursors.Default;
                }
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            cameraGrid = new DataGridView();
            camera = new DataGridViewTextBoxColumn();
            configuration = new DataGridViewTextBoxColumn();
            addButton = new Button();
            removeButton = new Button();
            editorButton = new Button();
            containerControl1 = new ContainerControl();
            ((ISupportInitialize) (cameraGrid)).BeginInit();
            containerControl1.SuspendLayout();
            SuspendLayout();
            // 
            // cameraGrid
            // 
            cameraGrid.AllowUserToAddRows = false;
            cameraGrid.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            cameraGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            cameraGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cameraGrid.Columns.AddRange(new DataGridViewColumn[] {camera, configuration});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            cameraGrid.DefaultCellStyle = dataGridViewCellStyle2;
            cameraGrid.Location = new Point(0, 38);
            cameraGrid.MultiSelect = false;
            cameraGrid.Name = "cameraGrid";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            cameraGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            cameraGrid.RowHeadersVisible = false;
            cameraGrid.ScrollBars = ScrollBars.Vertical;
            cameraGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            cameraGrid.Size = new Size(741, 687);
            cameraGrid.TabIndex = 0;
            cameraGrid.CellEndEdit += OnUserChange;
            cameraGrid.SelectionChanged += cameraGrid_SelectionChanged;
            // 
            // camera
            // 
            camera.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            camera.DataPropertyName = "Name";
            camera.HeaderText = "Camera";
            camera.Name = "camera";
            camera.ReadOnly = true;
            // 
            // configuration
            // 
            configuration.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            configuration.DataPropertyName = "Configuration";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            configuration.DefaultCellStyle = dataGridViewCellStyle4;
            configuration.HeaderText = "Configuration";
            configuration.Name = "configuration";
            // 
            // addButton
            // 
            addButton.Location = new Point(5, 3);
            addButton.Name = "addButton";
            addButton.Size = new Size(133, 29);
            addButton.TabIndex = 1;
            addButton.Text = "Add camera";
            addButton.UseVisualStyleBackColor = true;
            addButton.Click += addButton_Click;
            // 
            // removeButton
            // 
            removeButton.Location = new Point(144, 3);
            removeButton.Name = "removeButton";
            removeButton.Size = new Size(133, 29);
            removeButton.TabIndex = 2;
            removeButton.Text = "Remove selected";
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += removeButton_Click;
            // 
            // editorButton
            // 
            editorButton.Location = new Point(283, 3);
            editorButton.Name = "editorButton";
            editorButton.Size = new Size(133, 29);
            editorButton.TabIndex = 4;
            editorButton.Text = "Open editor";
            editorButton.UseVisualStyleBackColor = true;
            editorButton.Click += editorButton_Click;
            // 
            // containerControl1
            // 
            containerControl1.Controls.Add(editorButton);
            containerControl1.Controls.Add(addButton);
            containerControl1.Controls.Add(removeButton);
            containerControl1.Dock = DockStyle.Top;
            containerControl1.Location = new Point(0, 0);
            containerControl1.Name = "containerControl1";
            containerControl1.Size = new Size(741, 37);
            containerControl1.TabIndex = 5;
            containerControl1.Text = "containerControl1";
            // 
            // StreamConfigUserControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(containerControl1);
            Controls.Add(cameraGrid);
            Name = "StreamConfigUserControl";
            Size = new Size(741, 728);
            ((ISupportInitialize) (cameraGrid)).EndInit();
            containerControl1.ResumeLayout(false);
            ResumeLayout(false);
        }
        
        public class RowItem
        {
            /// <summary>
            /// Starts empty, so a newly added camera fails UpdateItem until JSON is entered for it.
            /// </summary>
            public string Configuration { get; set; } = "";
                    
            public RowItem(Guid cameraId)
            {
                CameraId = cameraId;
                // Used when loading saved configurations. When the lookup yields no item, Name
                // shows the deleted-camera placeholder and the editor button reports an error.
                CameraItem = VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
            }

            /// <summary>
            /// Used for cameras chosen in the picker, so CameraItem is always set for these rows.
            /// </summary>
            public RowItem(Item cameraItem)
            {
                CameraItem = cameraItem;
                CameraId = cameraItem.FQID.ObjectId;
            }

            public Guid CameraId { get; }
            
            public string Name => CameraItem?.Name ?? "<Camera has been deleted.>";

            internal Item CameraItem { get; }
        }
    }
}
