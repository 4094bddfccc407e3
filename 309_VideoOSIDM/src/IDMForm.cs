/*
 * Drives one download run from a window. When first shown, it reads the configuration and gives up
 * early if that fails or has expired. Otherwise it starts a DownloadSequencer and, separately, a
 * picture load on a pool thread. Both report from other threads and route every UI change through
 * BeginInvoke. The completion callback closes the window on success, and OnFormClosing asks before
 * cancelling a download that is still running, whatever triggered the close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VideoOS.IDM.Graphics;
using VideoOS.IDM.IDM2LocalService;
using VideoOS.IDM.Properties;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace VideoOS.IDM
{
    /// <summary>
    /// The download manager's window: it reads the IDM configuration, downloads the installer for
    /// its language with a DownloadSequencer, shows the progress and the brand pictures meanwhile,
    /// and closes once the installer has been started.
    /// </summary>
    public class IDMForm : Form
    {
        private Label _headerLabel;
        private Label _messageLabel;
        private ProgressBar _progressBar;
        private PictureBox _pictureBox;
        private Button _cancelButton;
        private System.Windows.Forms.Timer _pictureTimer;

        /// <summary>
        /// Stays null until OnShown gets past the configuration and expiry checks, so an early
        /// Close skips the cancel prompt.
        /// </summary>
        private DownloadSequencer _downloadSequencer;
        /// <summary>
        /// Written only on the UI thread and null until the pictures have loaded, which
        /// ShowNextPicture treats as nothing to show.
        /// </summary>
        private List<GraphicsInfo> _pictures;
        /// <summary>
        /// Grows by one per shown picture and is reduced modulo the list size where it is used.
        /// </summary>
        private int _pictureIndex;

        public IDMForm()
        {
            InitializeComponent();
            Text = Resources.ProductName_Default;
            _headerLabel.Text = Resources.Download_PreparingHeadline;
            _messageLabel.Text = Resources.Download_Preparing;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LogManager.Write(Resources.Log_Starting_IDM, TraceEventType.Information);

            IDMConfiguration configuration;
            try
            {
                configuration = new IDMConfiguration();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.IDM_ErrorOccurred, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            // Past its expiration time the download manager downloads nothing.
            if (configuration.ExpirationTime < DateTime.Now)
            {
                LogManager.Write(Resources.Log_Expired, TraceEventType.Warning);
                MessageBox.Show(Resources.IDM_Not_Active, Resources.ProductName_Default, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
                return;
            }

            var webService = new WebService();
            _downloadSequencer = new DownloadSequencer(webService)
            {
                LanguageId = configuration.DefaultLanguage,
                PartnerId = configuration.PartnerId,
                IDMId = configuration.IDMId
            };
            // The sequencer reports from its own thread.
            _downloadSequencer.OverallProgress += (sender, args) => BeginInvoke(new Action(() =>
            {
                // A maximum of 0 becomes 1 and the value is capped at the maximum, since
                // ProgressBar throws when Value exceeds Maximum: Maximum 0 with Value 0 gives 1
                // and 0, and Maximum 10 with Value 12 gives 10 and 10.
                _progressBar.Maximum = Math.Max(args.Maximum, 1);
                _progressBar.Value = Math.Min(args.Value, _progressBar.Maximum);
            }));
            _downloadSequencer.MessageChanged += (sender, args) => BeginInvoke(new Action(() => _messageLabel.Text = args.Message));

            _headerLabel.Text = Resources.Download_Header;
            // DownloadEnded is the completion callback, and this call returns at once, so the form
            // keeps pumping messages during the download.
            _downloadSequencer.BeginDownload(DownloadEnded, null);

            var graphics = new DownloadGraphics(webService, configuration.IDMId, configuration.DefaultLanguage);
            // Pictures load independently of the download, so a slow or failing picture source
            // never holds it up.
            ThreadPool.QueueUserWorkItem(state => LoadPictures(graphics));
        }

        private void DownloadEnded(IAsyncResult asyncResult)
        {
            TaskResult result;
            try
            {
                // Any exception from EndDownload counts as TaskResult.Error, so the user sees the
                // connection message either way.
                result = _downloadSequencer.EndDownload(asyncResult);
            }
            catch (Exception)
            {
                result = TaskResult.Error;
            }

            BeginInvoke(new Action(() =>
            {
                // On error the window stays open after the message; on TerminatedByUser nothing is
                // done, because that result follows a cancel that OnFormClosing already approved.
                if (result == TaskResult.Error)
                {
                    MessageBox.Show(this, Resources.ServerConnection_Failed, Resources.ServerConnection_Failed_Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (result != TaskResult.TerminatedByUser)
                {
                    // The installer runs on its own now.
                    Close();
                }
            }));
        }

        private void LoadPictures(DownloadGraphics graphics)
        {
            try
            {
                var pictures = graphics.GetGraphics();
                BeginInvoke(new Action(() =>
                {
                    _pictures = pictures;
                    // Interval is in milliseconds and must be positive, so Frequency gets a floor
                    // of 100: a Frequency of 0 gives 100 ms, and 3000 gives 3000 ms.
                    _pictureTimer.Interval = Math.Max(graphics.Frequency, 100);
                    _pictureTimer.Start();
                    // Shows the first picture now rather than after the first tick.
                    ShowNextPicture(this, EventArgs.Empty);
                }));
            }
            catch (Exception)
            {
                // DownloadGraphics has logged it; the download goes on without pictures.
            }
        }

        private void ShowNextPicture(object sender, EventArgs e)
        {
            if (_pictures == null || _pictures.Count == 0)
                return;
            // With three pictures the modulo makes the index run 0, 1, 2, 0, 1 and so on.
            _pictureBox.Image = _pictures[_pictureIndex++ % _pictures.Count].Image;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The Cancel button and the window's close box both reach this prompt, since the
            // button only calls Close.
            if (_downloadSequencer != null && _downloadSequencer.IsRunning())
            {
                if (MessageBox.Show(this, Resources.IDM_ConfirmCancelText, Resources.IDM_ConfirmCancelCaption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    // Any answer but Yes keeps both the window and the download going.
                    e.Cancel = true;
                    return;
                }

                LogManager.Write(Resources.Log_Download_TerminatedByUser, TraceEventType.Information);
                _downloadSequencer.Cancel();
            }

            LogManager.Write(Resources.Log_Closing_IDM, TraceEventType.Information);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Lays out a fixed 480 by 340 dialog; the timer is wired to ShowNextPicture here but is
        /// started only by LoadPictures.
        /// </summary>
        private void InitializeComponent()
        {
            _headerLabel = new Label();
            _pictureBox = new PictureBox();
            _messageLabel = new Label();
            _progressBar = new ProgressBar();
            _cancelButton = new Button();
            _pictureTimer = new System.Windows.Forms.Timer();
            SuspendLayout();
            _headerLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            _headerLabel.Location = new Point(12, 12);
            _headerLabel.Size = new Size(456, 24);
            _pictureBox.Location = new Point(12, 44);
            _pictureBox.Size = new Size(456, 200);
            _pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _messageLabel.Location = new Point(12, 252);
            _messageLabel.Size = new Size(456, 20);
            _progressBar.Location = new Point(12, 276);
            _progressBar.Size = new Size(456, 20);
            _cancelButton.Location = new Point(393, 306);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += (sender, e) => Close();
            _pictureTimer.Tick += ShowNextPicture;
            ClientSize = new Size(480, 340);
            Controls.AddRange(new Control[] { _headerLabel, _pictureBox, _messageLabel, _progressBar, _cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }
    }
}
