/*
 * Shows a wizard page telling the user whether the WebView2 runtime is installed, and keeps the
 * Next button disabled while it is missing. Activating the page or trying to continue starts a
 * background poll that asks the service once per second. While it is missing, the page shows a
 * warning, a download link and a spinner. When the poll ends, the page refreshes to the success
 * state. A shared cancellation source lets each new poll cancel the previous one. The link opens
 * the download address stored in the link label.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using VideoOS.Installer.UI.Framework;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Properties;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.UserControls
{
    /// <summary>
    /// Custom page warning that WebView2 is not installed.
    /// </summary>
    internal sealed class WebView2WarningWizardPageControl : WizardPageBase
    {
        #region Private fields and constants

        [NotNull] private readonly IWebView2Service _webView2Service;
        /// <summary>
        /// Belongs to the poll that is running now; it is replaced on every call to
        /// WaitUntilWebView2GetsInstalled.
        /// </summary>
        [CanBeNull] private CancellationTokenSource _isCheckingForWebView2 = null;

        /// <summary>
        /// How often (in MS), it checks to see if WebView2 runtime is installed.
        /// </summary>
        private const int CheckWebView2RuntimePresenceInMs = 1000;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public WebView2WarningWizardPageControl([NotNull] string pageName) : this(pageName, new WebView2Service())
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pageName">Name to display on the pagecontainer</param>
        /// <param name="webView2Service"><see cref="IWebView2Service"/>.</param>
        public WebView2WarningWizardPageControl([NotNull] string pageName, [NotNull] IWebView2Service webView2Service)
        {
            InitializeComponent();
            PageName = pageName ?? throw new ArgumentNullException(nameof(pageName));
            _webView2Service = webView2Service ?? throw new ArgumentNullException(nameof(webView2Service));
            // Must follow InitializeComponent, because it reads the link text that the designer
            // sets.
            SetLinkLabels();
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override bool OnBeforeContinue()
        {
            // The wait returns at its first await, so the result reflects the runtime state right
            // now and does not wait for the poll.
            WaitUntilWebView2GetsInstalled();
            return _webView2Service.IsWebView2RuntimeInstalled;
        }

        #endregion

        #region Events

        /// <summary>
        /// Each activation restarts the poll, so returning to this page rechecks the runtime.
        /// </summary>
        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            WaitUntilWebView2GetsInstalled();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Being async void, callers cannot await it; it runs synchronously through the first
        /// RefreshUI and then yields at the Task.Run await.
        /// </summary>
        private async void WaitUntilWebView2GetsInstalled()
        {
            // Cancels any earlier poll before starting another one.
            _isCheckingForWebView2?.Cancel();
            _isCheckingForWebView2 = new CancellationTokenSource();
            RefreshUI();

            try
            {
                // The polling runs on a thread-pool thread; the code after this await resumes on
                // the UI thread through the captured Windows Forms context, which is why RefreshUI
                // may touch controls.
                await Task.Run(async () =>
                {
                    try
                    {
                        while (!_webView2Service.IsWebView2RuntimeInstalled)
                        {
                            // A cancelled delay throws OperationCanceledException, which ends the
                            // loop through the catch below.
                            await Task.Delay(CheckWebView2RuntimePresenceInMs, _isCheckingForWebView2.Token);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Operation has been canceled using the Cancellation token.
                    }
                }, _isCheckingForWebView2.Token);
            }
            catch (OperationCanceledException)
            {
                // The job was canceled before it started running.
            }

            // Updates UI after job has been finished.
            RefreshUI();
        }

        /// <summary>
        /// Chooses between two full UI states from one fresh query of the service: the success icon
        /// and text, or the warning icon, text, link and spinner.
        /// </summary>
        internal void RefreshUI()
        {
            if (_webView2Service.IsWebView2RuntimeInstalled)
            {
                pictureBox1.Image = new System.Drawing.Bitmap(Resources.success_16x16);
                labelReason.Text = Resources.WebView2CurrentlyInstalled;
                labelTitle.Text = Resources.WizardStepWebView2Installed;
                linkLabelWebView2.Visible = false;
                HideSpinner();
                // Next is enabled only in the installed state.
                EnableContinueButton(true);
            }
            else
            {
                pictureBox1.Image = new System.Drawing.Bitmap(Resources.warning_16x16);
                labelReason.Text = Resources.WebView2NotCurrentlyInstalled;
                labelTitle.Text = Resources.WizardStepWebView2Missing;
                linkLabelWebView2.Visible = true;
                ShowSpinner();
                EnableContinueButton(false);
            }
        }

        private void EnableContinueButton(bool enable)
        {
            // Before the page is attached to a wizard there is no button to change, and the call
            // does nothing.
            if (Wizard != null)
            {
                Wizard.NextEnabled = enable;
            }
        }

        private void ShowSpinner()
        {
            userControlSpinner.Start();
            userControlSpinner.Visible = true;
        }

        private void HideSpinner()
        {
            userControlSpinner.Stop();
            userControlSpinner.Visible = false;
        }

        #endregion

        #region Link label

        //Defines link label and adds click event to open link in browser
        private void SetLinkLabels()
        {
            // With the designer text "Download and install {0}." the placeholder starts at index
            // 21. The formatted text puts the link text at that same index, so the link area
            // covers exactly the inserted words.
            var linkText = linkLabelWebView2.Text;
            var start = linkText.IndexOf("{0}", StringComparison.InvariantCultureIgnoreCase);
            linkLabelWebView2.LinkArea = new System.Windows.Forms.LinkArea(start, Resources.WebView2LinkText.Length);
            linkLabelWebView2.Text = string.Format(linkText, Resources.WebView2LinkText);
            // The target address is kept in the link's Description, where the click handler reads
            // it.
            linkLabelWebView2.Links[0].Description = "https://developer.microsoft.com/en-us/microsoft-edge/webview2/";
            linkLabelWebView2.LinkClicked += LinkLabelWebView2OnLinkClicked;
        }

        //Opens browser with link.
        private void LinkLabelWebView2OnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Hands the stored address to Process.Start to open it outside the installer.
                System.Diagnostics.Process.Start(e.Link.Description);
            }
            catch (Exception exception)
            {
                // The failure is logged and rethrown to the event caller.
                Installer.Logging.LogManager.Write($"Error at {nameof(WebView2WarningWizardPageControl)} - {nameof(SetLinkLabels)} - message:{exception.Message}", exception.StackTrace ?? "", System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelReason;
        private System.Windows.Forms.LinkLabel linkLabelWebView2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private UserControlSpinner userControlSpinner;

        /// <summary>
        /// Designer layout; it also subscribes PageActivated, which drives the polling. The label
        /// placeholders are replaced by RefreshUI.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WebView2WarningWizardPageControl));
            labelTitle = new System.Windows.Forms.Label();
            labelReason = new System.Windows.Forms.Label();
            linkLabelWebView2 = new System.Windows.Forms.LinkLabel();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            userControlSpinner = new UserControlSpinner();
            WizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // WizardPage
            // 
            WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            WizardPage.BackColor = System.Drawing.Color.Transparent;
            WizardPage.Controls.Add(labelTitle);
            WizardPage.Controls.Add(labelReason);
            WizardPage.Controls.Add(pictureBox1);
            WizardPage.Controls.Add(linkLabelWebView2);
            WizardPage.Controls.Add(userControlSpinner);
            WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            WizardPage.FinishPage = false;
            WizardPage.FlowId = new Guid("2c5d8c41-4999-442f-a486-d128f8f103cb");
            WizardPage.Location = new System.Drawing.Point(0, 0);
            WizardPage.Name = "WizardPage";
            WizardPage.Size = new System.Drawing.Size(634, 492);
            WizardPage.TabIndex = 0;
            WizardPage.PageActivated += new PageEventHandler(WizardPage_PageActivated);
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelTitle.Location = new System.Drawing.Point(44, 40);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(191, 24);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Set on code-behind";
            // 
            // labelReason
            // 
            labelReason.AutoSize = true;
            labelReason.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelReason.Location = new System.Drawing.Point(74, 105);
            labelReason.MaximumSize = new System.Drawing.Size(550, 200);
            labelReason.Name = "labelReason";
            labelReason.Size = new System.Drawing.Size(114, 15);
            labelReason.TabIndex = 1;
            labelReason.Tag = "MyCustomParameterMain";
            labelReason.Text = "Set on code-behind";
            // 
            // linkLabelWebView2
            // 
            linkLabelWebView2.AutoSize = true;
            linkLabelWebView2.Font = new System.Drawing.Font("Arial", 9F);
            linkLabelWebView2.Location = new System.Drawing.Point(51, 200);
            linkLabelWebView2.Name = "linkLabelWebView2";
            linkLabelWebView2.Size = new System.Drawing.Size(144, 15);
            linkLabelWebView2.TabIndex = 1;
            linkLabelWebView2.TabStop = true;
            linkLabelWebView2.Text = "Download and install {0}.";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new System.Drawing.Point(53, 105);
            pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(14, 16);
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // 
            // userControlSpinner
            // 
            userControlSpinner.BackColor = System.Drawing.Color.Transparent;
            userControlSpinner.Location = new System.Drawing.Point(302, 176);
            userControlSpinner.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            userControlSpinner.Name = "userControlSpinner";
            userControlSpinner.Size = new System.Drawing.Size(58, 58);
            userControlSpinner.TabIndex = 1;
            // 
            // WebView2WarningWizardPageControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "WebView2WarningWizardPageControl";
            WizardPage.ResumeLayout(false);
            WizardPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
