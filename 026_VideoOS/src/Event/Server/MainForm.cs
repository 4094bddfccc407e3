/*
 * Hosts a Server instance in a small Windows form. Loading the form starts the service, the button
 * toggles between stop and start, and closing the form stops the service if it is still running.
 * The label shows an HTTP address built from the host's DNS name and the port read from
 * WebServiceSettings. A second button walks the configuration item tree depth-first and shows
 * every item name in a message box, indented by nesting level.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;

using VideoOS.EventServer.Common;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;

using VideoOS.ServiceHost.EventServer;

using Console = System.Console;
using Trace = System.Diagnostics.Trace;

namespace VideoOS.Event.Server
{
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : Form
    {
        private Label label1;
        private Button StartStopButton;
        private Server _service;
        private Button DrarivelItemsButton;

        internal MainForm(Server service)
        {
            _service = service;
            InitializeComponent();

            // This must come after InitializeComponent, because label1 is only created there.
            label1.Text = LiveFeedUri;
        }

        private void InitializeComponent()
        {
            StartStopButton = new Button();
            label1 = new Label();
            DrarivelItemsButton = new Button();
            SuspendLayout();
            // 
            // StartStopButton
            // 
            StartStopButton.Location = new System.Drawing.Point(16, 72);
            StartStopButton.Name = "StartStopButton";
            StartStopButton.Size = new System.Drawing.Size(75, 23);
            StartStopButton.TabIndex = 1;
            StartStopButton.Text = "Stop";
            StartStopButton.Click += new System.EventHandler(StartStopButton_Click);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(16, 24);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(264, 23);
            label1.TabIndex = 2;
            label1.Text = "System ID";
            // 
            // DrarivelItemsButton
            // 
            DrarivelItemsButton.Location = new System.Drawing.Point(97, 72);
            DrarivelItemsButton.Name = "DrarivelItemsButton";
            DrarivelItemsButton.Size = new System.Drawing.Size(75, 23);
            DrarivelItemsButton.TabIndex = 3;
            DrarivelItemsButton.Text = "DRARIVEL Items";
            DrarivelItemsButton.UseVisualStyleBackColor = true;
            DrarivelItemsButton.Click += new EventHandler(DrarivelItemsButton_Click);
            // 
            // MainForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(296, 126);
            Controls.Add(DrarivelItemsButton);
            Controls.Add(label1);
            Controls.Add(StartStopButton);
            Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ResumeLayout(false);
        }

        public string LiveFeedUri
        {
            get
            {
                string machineName = "localhost";
                var webServiceSettings = new WebServiceSettings(new EventServerCommunicationServiceHostLog());

                try
                {
                    machineName = Dns.GetHostEntry(Dns.GetHostName()).HostName;
                }
                catch (Exception)
                {
                    // do nothing, keep "localhost"
                }

                return string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/Central/?", machineName, webServiceSettings.WebServicePort);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Running is read again after the start, so the button shows "Start" when the service
            // did not come up.
            _service.StartService();
            if (_service.Running)
                StartStopButton.Text = "Stop";

            if (!_service.Running)
                StartStopButton.Text = "Start";
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_service.Running)
                _service.StopService();
        }

        private void StartStopButton_Click(object sender, EventArgs e)
        {
            if (_service.Running)
            {
                // The button is disabled for the duration of the call, and finally re-enables it
                // even if the call throws. In that case the button text stays unchanged.
                StartStopButton.Enabled = false;
                try
                {
                    _service.StopService();
                    StartStopButton.Text = "Start";
                }
                finally
                {
                    StartStopButton.Enabled = true;
                }
            }
            else
            {
                StartStopButton.Enabled = false;
                try
                {
                    _service.StartService();
                    StartStopButton.Text = "Stop";
                }
                finally
                {
                    StartStopButton.Enabled = true;
                }
            }
        }

        private void DrarivelItemsButton_Click(object sender, EventArgs e)
        {
            // Nothing is shown when the instance or its item list is null.
            if (Configuration.Instance != null)
            {
                var items = Configuration.Instance.GetItems();
                if (items != null)
                {
                    var text = string.Empty;
                    foreach (var item in items)
                    {
                        text += GenerateItemDump(item, string.Empty);
                    }
                    MessageBox.Show(text);
                }
            }
        }

        /// <summary>
        /// Each name is written on its own line after the current indent, and children get two more
        /// spaces. A root A with child B yields "A", then "  B". Every visited name is also written
        /// to the trace.
        /// </summary>
        private static string GenerateItemDump(Item item, string indent)
        {
            Trace.WriteLine(item.Name);
            var returnStr = indent + item.Name + "\r\n";
            indent = indent + "  ";

            var children = item.GetChildren();
            if (children != null)
            {
                foreach (var child in children)
                {
                    returnStr += GenerateItemDump(child, indent);
                }
            }
            return returnStr;
        }
    }
}
