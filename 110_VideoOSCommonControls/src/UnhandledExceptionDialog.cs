/*
 * Shows a fixed-size dialog for an exception in a named application. On Load, the label and title
 * texts loaded from resources are used as format strings and filled with the exception message and
 * the application name. A read-only details box gets a report of the whole exception chain
 * followed by system information: time, machine, host address and user. If building that report
 * throws, the box shows a fallback text instead. The details button toggles the window between two
 * heights, and the quit button closes the dialog with DialogResult.Cancel.
 */
using System.Reflection;

namespace VideoOS.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Security.Principal;
    using System.Text;
    using System.Windows.Forms;
    using Infragistics.Win.Misc;
    using VideoOS.Utilities.Network;

    /// <summary>
    /// A dialog displaying details of an exception.
    /// </summary>
    public class UnhandledExceptionDialog : Form
    {
        /// <summary>
        /// These are the window heights in pixels with the details area shown and hidden.
        /// </summary>
        private const int expandedHeight = 430;
        private const int collapsedHeight = 201;

        private string _applicationName;
        private Exception _exception;
        /// <summary>
        /// True while the details area is expanded; it starts false, matching the collapsed image
        /// index 0.
        /// </summary>
        private bool hasDetails;

        private IContainer components;
        private Panel pnlTitle;
        private Label lblWeAreSorry;
        private UltraButton cmdQuit;
        private UltraButton cmdDetails;
        private TextBox txtDetails;
        private Label lblExceptionMessage;
        private ImageList imageList;
        private Label lblInfoMightBeLost;
        private GroupBox splitterTop;
        private GroupBox splitterBottom;

        public UnhandledExceptionDialog(string applicationName, Exception exception)
        {
            InitializeComponent();
            _applicationName = applicationName;
            _exception = exception;
        }

        private void DialogUnhandledException_Load(object sender, EventArgs e)
        {
            try
            {
                // The shown message falls back first to the inner exception's message and then to
                // the type name; for example, an empty message with no inner exception shows the
                // exception's type.
                string exceptionMessage = _exception.Message;
                if (exceptionMessage == string.Empty && _exception.InnerException != null)
                {
                    exceptionMessage = _exception.InnerException.Message;
                }
                if (exceptionMessage == string.Empty)
                {
                    exceptionMessage = _exception.GetType().ToString();
                }

                // The texts set from resources must contain a {0} placeholder; a malformed format
                // string throws and sends control to the catch.
                lblExceptionMessage.Text = string.Format(lblExceptionMessage.Text, exceptionMessage);
                lblWeAreSorry.Text = string.Format(lblWeAreSorry.Text, _applicationName);
                Text = string.Format(Text, _applicationName);

                var bigString = new StringBuilder(Properties.Resources.ExceptionText + "\r\n\r\n");
                bigString.Append(ExceptionToString(_exception));
                bigString.Append("\r\n\r\n" + Properties.Resources.SystemInfo + "\r\n\r\n");
                bigString.Append(SystemInfo());
                txtDetails.Text = bigString.ToString();
            }
            catch
            {
                // Any failure in the steps above leaves a fixed resource text in the details box.
                txtDetails.Text = Properties.Resources.UnableToRenderException;
            }
        }

        private void cmdDetails_Click(object sender, EventArgs e)
        {
            hasDetails = !hasDetails;
            // Image indexes 0 and 1 refer to the two images in the image list.
            cmdDetails.Appearance.Image = hasDetails ? 1 : 0;
            Height = hasDetails ? expandedHeight : collapsedHeight;
        }

        private Assembly ParentAssembly
        {
            get
            {
                // GetEntryAssembly returns null when the process was not started from a managed
                // executable, so the calling assembly is used instead.
                if (Assembly.GetEntryAssembly() == null)
                {
                    return Assembly.GetCallingAssembly();
                }
                else
                {
                    return Assembly.GetEntryAssembly();
                }
            }
        }

        private string GetHostInfo()
        {
            string hostInfo;
            try
            {
                // Takes the first address resolved for the local host name and appends the
                // resolved host name in parentheses; any failure, including an empty address list,
                // gives a resource text.
                hostInfo = IPHelper.DnsGetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
                string name = IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
                hostInfo += " (" + name + ")";
            }
            catch
            {
                hostInfo = Properties.Resources.UnableToGetIP;
            }
            return hostInfo;
        }

        private string UserIdentity
        {
            get
            {

                // The identity is disposed once its name is read; an empty name falls back to the
                // environment's domain and user name joined by a backslash.
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {                    
                    string txtUserInfo = identity.Name;
                    if (String.IsNullOrEmpty(txtUserInfo))
                    {
                        txtUserInfo = Environment.UserDomainName + "\\" + Environment.UserName;
                    }
                
                    return txtUserInfo;
                }
            }
        }

        private string SystemInfo()
        {
            var sysinfo = new StringBuilder();

            DateTime lastModified;
            try
            {
				lastModified = File.GetLastWriteTime(ParentAssembly.Location);
            }
            catch
            {
                lastModified = DateTime.MinValue;
            }

            // Each line is a resource label followed by its value, and the report ends with a
            // blank line.
            sysinfo.Append(Properties.Resources.DateTime);
            sysinfo.Append(DateTime.Now);
            sysinfo.Append(Environment.NewLine);
			sysinfo.Append(Properties.Resources.MachineName);
            sysinfo.Append(Environment.MachineName);
            sysinfo.Append(Environment.NewLine);
			sysinfo.Append(Properties.Resources.IPAddress);
            sysinfo.Append(GetHostInfo());
            sysinfo.Append(Environment.NewLine);
            sysinfo.Append(Properties.Resources.CurrentUser);
            sysinfo.Append(UserIdentity);
            sysinfo.Append(Environment.NewLine);
            sysinfo.Append(Environment.NewLine);

            return sysinfo.ToString();
        }

        private string ExceptionToString(Exception e)
        {
            StringBuilder result = new StringBuilder();

            // Recursion writes the innermost exception first. For A wrapping B wrapping C, the
            // text holds C, then B, then A, with each inner part framed by the inner and outer
            // labels.
            if (e.InnerException != null)
            {
                result.Append(Properties.Resources.InnerException);
                result.Append(Environment.NewLine);
                result.Append(ExceptionToString(e.InnerException));
                result.Append(Environment.NewLine);
                result.Append(Properties.Resources.OuterException);
                result.Append(Environment.NewLine);
            }

            result.Append(Properties.Resources.ExceptionSource);
            // When Source or TargetSite is null, the message is written in its place.
            result.Append(e.Source == null ? e.Message : e.Source);
            result.Append(Environment.NewLine);
            result.Append(Properties.Resources.ExceptionType);
            result.Append(e.GetType().FullName);
            result.Append(Environment.NewLine);
            result.Append(Properties.Resources.ExceptionMessage);
            result.Append(e.Message);
            result.Append(Environment.NewLine);
            result.Append(Properties.Resources.ExceptionTargetSite);
            result.Append(e.TargetSite == null ? e.Message : e.TargetSite.Name);
            result.Append(Environment.NewLine);
            
            // An exception that was never thrown has no stack trace, so only the newline is
            // written.
            if (e.StackTrace != null)
            {
                string stackTrace = e.StackTrace.ToString();
                result.Append(stackTrace);
            }
            result.Append(Environment.NewLine);
            return result.ToString();
        }

        /// <summary>
        /// The dialog closes through the button's DialogResult of Cancel, set in
        /// InitializeComponent, so this handler does nothing.
        /// </summary>
        private void cmdQuit_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns the image list created with it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, texts and images come from resources; cmdQuit is also the CancelButton, so
        /// Escape closes the dialog the same way.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnhandledExceptionDialog));
            Infragistics.Win.Appearance detailsAppearance = new Infragistics.Win.Appearance();
            pnlTitle = new Panel();
            lblWeAreSorry = new Label();
            cmdQuit = new UltraButton();
            lblInfoMightBeLost = new Label();
            splitterTop = new GroupBox();
            cmdDetails = new UltraButton();
            imageList = new ImageList(components);
            txtDetails = new TextBox();
            lblExceptionMessage = new Label();
            splitterBottom = new GroupBox();
            pnlTitle.SuspendLayout();
            SuspendLayout();
            // 
            // pnlTitle
            // 
            pnlTitle.BackColor = SystemColors.Window;
            pnlTitle.Controls.Add(lblWeAreSorry);
            resources.ApplyResources(pnlTitle, "pnlTitle");
            pnlTitle.Name = "pnlTitle";
            // 
            // lblWeAreSorry
            // 
            resources.ApplyResources(lblWeAreSorry, "lblWeAreSorry");
            lblWeAreSorry.Name = "lblWeAreSorry";
            // 
            // cmdQuit
            // 
            cmdQuit.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(cmdQuit, "cmdQuit");
            cmdQuit.Name = "cmdQuit";
            cmdQuit.Click += cmdQuit_Click;
            // 
            // lblInfoMightBeLost
            // 
            resources.ApplyResources(lblInfoMightBeLost, "lblInfoMightBeLost");
            lblInfoMightBeLost.Name = "lblInfoMightBeLost";
            // 
            // splitterTop
            // 
            resources.ApplyResources(splitterTop, "splitterTop");
            splitterTop.Name = "splitterTop";
            splitterTop.TabStop = false;
            // 
            // cmdDetails
            // 
            detailsAppearance.Image = 0;
            cmdDetails.Appearance = detailsAppearance;
            cmdDetails.ImageList = imageList;
            resources.ApplyResources(cmdDetails, "cmdDetails");
            cmdDetails.Name = "cmdDetails";
            cmdDetails.Click += cmdDetails_Click;
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "");
            imageList.Images.SetKeyName(1, "");
            // 
            // txtDetails
            // 
            resources.ApplyResources(txtDetails, "txtDetails");
            txtDetails.Name = "txtDetails";
            txtDetails.ReadOnly = true;
            // 
            // lblExceptionMessage
            // 
            resources.ApplyResources(lblExceptionMessage, "lblExceptionMessage");
            lblExceptionMessage.Name = "lblExceptionMessage";
            // 
            // splitterBottom
            // 
            resources.ApplyResources(splitterBottom, "splitterBottom");
            splitterBottom.Name = "splitterBottom";
            splitterBottom.TabStop = false;
            // 
            // UnhandledExceptionDialog
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = cmdQuit;
            Controls.Add(splitterBottom);
            Controls.Add(lblExceptionMessage);
            Controls.Add(txtDetails);
            Controls.Add(cmdDetails);
            Controls.Add(splitterTop);
            Controls.Add(lblInfoMightBeLost);
            Controls.Add(cmdQuit);
            Controls.Add(pnlTitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UnhandledExceptionDialog";
            Load += DialogUnhandledException_Load;
            pnlTitle.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
