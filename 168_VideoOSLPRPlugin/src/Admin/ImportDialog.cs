using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// Dialog used during import to show progress.
    /// </summary>
    public class ImportDialog : System.Windows.Forms.Form
    {
        private string _fileName;
        private LPListManager _listManager;
        private Guid _listId;
        private int _importCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportDialog"/> class.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="fileName">Path and filename of the import file.</param>
        /// <param name="listManager">License plate list manager.</param>
        public ImportDialog(Guid listId, string fileName, LPListManager listManager)
        {
            _listId = listId;
            _listManager = listManager;
            _fileName = fileName;

            InitializeComponent();
        }

        /// <summary>
        /// Start import when dialog is shown.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event data.</param>
        private void ImportExportDialog_Shown(object sender, System.EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(Import));
        }

        /// <summary>
        /// Updates the import count.
        /// </summary>
        private void UpdateImportCount()
        {
            if (InvokeRequired)
            {
                // As in the export, the count is read from the field when the delegate runs on the
                // GUI thread.
                BeginInvoke(new UpdateImportCountDelegate(UpdateImportCount));
            }
            else
            {
                try
                {
                    _importedCountLabel.Text = string.Format(CultureInfo.CurrentUICulture, Resources.Strings.Import_Count, _importCount);
                    // A Value outside Minimum..Maximum throws ArgumentOutOfRangeException, which
                    // derives from ArgumentException. It is swallowed so the label set just above
                    // still updates.
                    _importProgressBar.Value = _importCount;
                }
                catch(ArgumentException)
                {
                }
            }
        }

        /// <summary>
        /// Updates the UI with the import result.
        /// </summary>
        /// <param name="result"></param>
        private void ImportResultUpdate(string result)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ImportResultUpdateDelegate(ImportResultUpdate), result);
            }
            else
            {
                // These strings must match the ones Import passes exactly; any other value leaves
                // the dialog unchanged.
                if (result == "success")
                {
                    _importProgressBar.Value = _importProgressBar.Maximum;
                    _importingLabel.Text = Resources.Strings.Import_Success;
                    _okButton.Enabled = true;
                }
                else if (result == "read error")
                {
                    _importingLabel.Text = Resources.Strings.Import_Failed_Reading;
                }
                else if (result == "write error")
                {
                    _importingLabel.Text = Resources.Strings.Import_Failed_Writing;
                }
            }
        }

        /// <summary>
        /// Execute import.
        /// </summary>
        /// <param name="state">User state.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "Being lazy: All I/O exceptions handed the same.")]
        private void Import(object state)
        {
            try
            {
                List<string> currentBatch = new List<string>();
                using (StreamReader sr = File.OpenText(_fileName))
                {
                    FileInfo fileInfo = new FileInfo(_fileName);
                    long estimatedRows = 0;
                    long reads = 1;
                    bool firstRead = true;
                    while (!sr.EndOfStream)
                    {
                        string plate = sr.ReadLine();
                        if (firstRead)
                        {
                            // First guess at the row count: file size in bytes divided by the
                            // first line's length, which excludes the line break. E.g. a
                            // 10,000-byte file with an 8-character first line gives 1250. Math.Max
                            // keeps an empty first line from dividing by zero.
                            estimatedRows = (long)fileInfo.Length / (long)Math.Max(plate.Length, 1);
                            _importProgressBar.Maximum = (int)estimatedRows;
                            _importProgressBar.Minimum = 0;
                            firstRead = false;
                        }
                        // Lines of 20 or more characters are dropped without notice and never
                        // counted. Empty lines are kept and sent.
                        if (plate.Length < 20)
                            currentBatch.Add(plate);
                        // We read a 1000 lines at a time.
                        if (currentBatch.Count == 1000 || sr.EndOfStream)
                        {
                            // Adds another estimate based on the last line read and sets the bar
                            // to the mean of all estimates so far. E.g. 1250 from the first line
                            // plus 1111 from a 9-character line gives reads = 2 and Maximum = 2361
                            // / 2 = 1180.
                            estimatedRows += (long)fileInfo.Length / (long)Math.Max(plate.Length, 1);
                            reads++;
                            _importProgressBar.Maximum = (int)(estimatedRows / reads);
                            // At end of stream the batch can be smaller than 1000, or empty if the
                            // final lines were dropped. A failed batch stops the import, but
                            // earlier batches stay in the list.
                            if (!AddPlates(currentBatch))
                            {
                                ImportResultUpdate("write error");
                                EnvironmentManager.Instance.Log(true, "LPR.ImportDialog", "Failed to add license plates to database.", null);
                                return;
                            }
                            // Counts every line sent in a successful batch, including plates the
                            // list may already hold.
                            _importCount += currentBatch.Count;
                            // The estimated total number of lines could be wrong. Seems more sensible to just extend the progress bar.
                            if (_importProgressBar.Maximum < _importCount)
                            {
                                _importProgressBar.Maximum = _importCount;
                            }
                            UpdateImportCount();
                            // The batch is cleared only after a successful send, so each kept line
                            // is sent exactly once.
                            currentBatch.Clear();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ImportDialog", string.Format(CultureInfo.InvariantCulture,
                    "Failed to read import file. Exception: {0}", e.Message), null);
                ImportResultUpdate("read error");
                return;
            }
            // Also reached for an empty file, which then reports success with zero plates.
            UpdateImportCount();
            ImportResultUpdate("success");
        }

        /// <summary>
        /// Adds license plates to database.
        /// </summary>
        /// <param name="plates">A list of license plates.</param>
        /// <returns>True on success, otherwise false.</returns>
        private bool AddPlates(List<string> plates)
        {
            // Must use false here, otherwise we will be showing a lot of error message boxes, since license plates already
            // in the database will be added again.
            return _listManager.AddLicensePlates(_listId, plates.ToArray(), false);
        }

        /// <summary>
        /// Delegate used for invoking <see cref="UpdateImportCount()"/> on the GUI-thread.
        /// </summary>
        private delegate void UpdateImportCountDelegate();

        /// <summary>
        /// Delegate used for invoking <see cref="ImportResultUpdate(string)"/> on the GUI-thread.
        /// </summary>
        /// <param name="result"></param>
        private delegate void ImportResultUpdateDelegate(string result);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Managed Code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar _importProgressBar;
        private System.Windows.Forms.Label _importingLabel;
        private System.Windows.Forms.Label _importedCountLabel;
        private System.Windows.Forms.Button _okButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDialog));
            this._importProgressBar = new System.Windows.Forms.ProgressBar();
            this._importingLabel = new System.Windows.Forms.Label();
            this._importedCountLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _importProgressBar
            // 
            resources.ApplyResources(this._importProgressBar, "_importProgressBar");
            this._importProgressBar.Name = "_importProgressBar";
            // 
            // _importingLabel
            // 
            resources.ApplyResources(this._importingLabel, "_importingLabel");
            this._importingLabel.Name = "_importingLabel";
            // 
            // _importedCountLabel
            // 
            resources.ApplyResources(this._importedCountLabel, "_importedCountLabel");
            this._importedCountLabel.Name = "_importedCountLabel";
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // ImportDialog
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._importedCountLabel);
            this.Controls.Add(this._importingLabel);
            this.Controls.Add(this._importProgressBar);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.ImportExportDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
