/*
 * Exports every plate of one license plate list to a text file, one plate per line, while showing
 * progress. When the dialog is shown it queues Export on a thread-pool thread. Export pages
 * through the list manager's GetLicensePlates in batches of 1000 and writes each plate. After each
 * batch it calls UpdateExportCount, and at the end it calls ExportResultUpdate. Both methods
 * repost themselves to the UI thread with BeginInvoke when called from the worker. Only a success
 * result enables the OK button.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// Dialog shown during export of license plates.
    /// </summary>
    public class ExportDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The StreamWriter opens this path without append, so an existing file is overwritten.
        /// </summary>
        private string _fileName;
        private LPListManager _listManager;
        private Guid _listId;
        /// <summary>
        /// Running total of plates written. The worker thread writes it, and UpdateExportCount
        /// reads it on the UI thread.
        /// </summary>
        private int _exportCount;
        /// <summary>
        /// Loop flag for Export. It is set true on entry and cleared once a short batch shows the
        /// list is exhausted.
        /// </summary>
        private bool _running;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialog"/> class.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="fileName">Path and filename of the export file.</param>
        /// <param name="listManager">License plate list manager.</param>
        /// <param name="maxPlates">Maximum number of plates in the export.</param>
        public ExportDialog(Guid listId, string fileName, LPListManager listManager, int maxPlates)
        {
            _listId = listId;
            _listManager = listManager;
            _fileName = fileName;

            InitializeComponent();
            // maxPlates only sizes the bar. UpdateExportCount clamps when more plates arrive: with
            // a maximum of 500 and a count of 1000, the bar shows 500.
            _exportProgressBar.Maximum = maxPlates;
        }

        /// <summary>
        /// Start export when dialog is shown.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event data.</param>
        private void ExportDialog_Shown(object sender, EventArgs e)
        {
            // The export runs off the UI thread so the dialog keeps painting and can receive the
            // posted updates.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Export));
        }

        /// <summary>
        /// Updates the export count.
        /// </summary>
        private void UpdateExportCount()
        {
            // The reposted call reads _exportCount when it runs on the UI thread, not when it was
            // queued, so a display may already include later batches.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateExportCountDelegate(UpdateExportCount));
            }
            else
            {
                // ProgressBar.Value must lie between Minimum and Maximum, so a count above Maximum
                // is capped rather than assigned.
                if (_exportProgressBar.Maximum >= _exportCount)
                {
                    _exportProgressBar.Value = _exportCount;
                }
                else
                {
                    _exportProgressBar.Value = _exportProgressBar.Maximum;
                }
                _exportedCountLabel.Text = string.Format(CultureInfo.CurrentUICulture, Resources.Strings.Export_Count, _exportCount);
            }
        }

        /// <summary>
        /// Updates the UI with the export result.
        /// </summary>
        /// <param name="result">Result of the export.</param>
        private void ExportResultUpdate(string result)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ExportResultUpdateDelegate(ExportResultUpdate), result);
            }
            else
            {
                // Results are matched on the exact strings Export passes. Any other string leaves
                // the UI unchanged. The failure branches change only the label and do not touch
                // the OK button.
                if (result == "success")
                {
                    _exportProgressBar.Value = _exportProgressBar.Maximum;
                    _exportingLabel.Text = Resources.Strings.Export_Success;
                    _okButton.Enabled = true;
                }
                else if (result == "read error")
                {
                    _exportingLabel.Text = Resources.Strings.Export_Failed_Reading;
                }
                else if (result == "write error")
                {
                    _exportingLabel.Text = Resources.Strings.Export_Failed_Writing;
                }
            }
        }

        /// <summary>
        /// Execute export.
        /// </summary>
        /// <param name="state">User state.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", 
            Justification = "Being lazy: All I/O exceptions handed the same.")]
        private void Export(object state)
        {
            _running = true;

            try
            {
                using (StreamWriter sw = new StreamWriter(_fileName))
                {
                    int startIndex = 0;
                    // Page size. A batch shorter than this ends the loop. For 2500 plates the
                    // batches are 1000, 1000 and 500. For exactly 2000, a third query returns 0
                    // plates, which also ends it.
                    int numberPerQuery = 1000;
                    while (_running)
                    {
                        string[] resp = _listManager.GetLicensePlates(_listId, startIndex, numberPerQuery, String.Empty);
                        // Null means the manager was disconnected or hit a service fault.
                        // Returning inside the using block still disposes the writer, leaving the
                        // plates written so far in the file.
                        if (resp == null)
                        {
                            ExportResultUpdate("read error");
                            return;
                        }
                        foreach (string plate in resp)
                        {
                            sw.WriteLine(plate);
                        }
                        _exportCount += resp.Length;
                        // Advancing by the count actually received makes the next page start right
                        // after the last plate written.
                        startIndex += resp.Length;
                        UpdateExportCount();
                        if (resp.Length < numberPerQuery)
                        {
                            // We have exported all the license plates.
                            _running = false;
                        }
                    }
                    sw.Flush();
                }
            }
            catch(Exception e)
            {
                // Any exception thrown inside the try, from the writer or the list manager, is
                // logged and reported as a write error.
                EnvironmentManager.Instance.Log(true, "LPR.ExportDialog", string.Format(CultureInfo.InvariantCulture, 
                    "Failed to read export file. Exception: {0}", e.Message), null);
                ExportResultUpdate("write error");
                return;
            }

            // This point is reached only when the loop ended normally, so a final count refresh is
            // followed by the success result.
            UpdateExportCount();
            ExportResultUpdate("success");
        }

        /// <summary>
        /// Delegate used for invoking <see cref="UpdateExportCount()"/> on the GUI-thread.
        /// </summary>
        private delegate void UpdateExportCountDelegate();

        /// <summary>
        /// Delegate used for invoking <see cref="ExportResultUpdate(string)"/> on the GUI-thread.
        /// </summary>
        /// <param name="result"></param>
        private delegate void ExportResultUpdateDelegate(string result);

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
        private System.Windows.Forms.ProgressBar _exportProgressBar;
        private System.Windows.Forms.Label _exportingLabel;
        private System.Windows.Forms.Label _exportedCountLabel;
        private System.Windows.Forms.Button _okButton;

        /// <summary>
        /// Control texts and layout come from the form's resources. Wiring Shown to
        /// ExportDialog_Shown is what starts the export.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
            this._exportProgressBar = new System.Windows.Forms.ProgressBar();
            this._exportingLabel = new System.Windows.Forms.Label();
            this._exportedCountLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _exportProgressBar
            // 
            resources.ApplyResources(this._exportProgressBar, "_exportProgressBar");
            this._exportProgressBar.Name = "_exportProgressBar";
            // 
            // _exportingLabel
            // 
            resources.ApplyResources(this._exportingLabel, "_exportingLabel");
            this._exportingLabel.Name = "_exportingLabel";
            // 
            // _exportedCountLabel
            // 
            resources.ApplyResources(this._exportedCountLabel, "_exportedCountLabel");
            this._exportedCountLabel.Name = "_exportedCountLabel";
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // ExportDialog
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._exportedCountLabel);
            this.Controls.Add(this._exportingLabel);
            this.Controls.Add(this._exportProgressBar);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.ExportDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
