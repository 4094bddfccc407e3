using System;
using VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    /// <summary>
    /// Adds or edits one video push channel: its port and MAC address. The other values of the
    /// channel (index, configuration id, user name, camera) are kept as they were.
    /// </summary>
    public class VideoPushConfig : System.Windows.Forms.Form
    {
        private UpstreamParams _source;

        /// <summary>Checks a port text that the user changed; the second argument names the field.</summary>
        public Func<string, string, bool> ValidatePort { get; set; }

        /// <summary>Checks a MAC address text that the user changed; the second argument names the field.</summary>
        public Func<string, string, bool> ValidateMAC { get; set; }

        /// <summary>The channel as the dialog closed with OK.</summary>
        public UpstreamParams UpstreamConfig { get; private set; }

        public VideoPushConfig()
        {
            InitializeComponent();
        }

        public void Init(UpstreamParams upstreamParams)
        {
            _source = upstreamParams;
            txtPort.Text = upstreamParams.Port.ToString();
            txtMac.Text = upstreamParams.MAC;
        }

        /// <summary>
        /// A value left as it was is not checked again (the checks refuse a value that a channel
        /// already has, this one included). A refused value keeps the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            var port = txtPort.Text.Trim();
            var mac = txtMac.Text.Trim();
            if ((port != _source.Port.ToString() && ValidatePort?.Invoke(port, lblPort.Text.AuditLogTrim()) == false)
                || (mac != _source.MAC && ValidateMAC?.Invoke(mac, lblMac.Text.AuditLogTrim()) == false)
                || !ushort.TryParse(port, out var portNumber))
            {
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            UpstreamConfig = new UpstreamParams
            {
                Port = portNumber,
                MAC = mac,
                UserName = _source.UserName,
                ChannelIdx = _source.ChannelIdx,
                ConfigurationId = _source.ConfigurationId,
                CameraId = _source.CameraId
            };
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Components
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblMac;
        private System.Windows.Forms.TextBox txtMac;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(VideoPushConfig));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblMac = new System.Windows.Forms.Label();
            this.txtMac = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.lblPort.Location = new System.Drawing.Point(12, 15);
            this.lblPort.Size = new System.Drawing.Size(100, 20);
            this.txtPort.Location = new System.Drawing.Point(118, 12);
            this.txtPort.Size = new System.Drawing.Size(160, 20);
            this.lblMac.Location = new System.Drawing.Point(12, 41);
            this.lblMac.Size = new System.Drawing.Size(100, 20);
            this.txtMac.Location = new System.Drawing.Point(118, 38);
            this.txtMac.Size = new System.Drawing.Size(160, 20);
            this.btnOk.Location = new System.Drawing.Point(122, 72);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(203, 72);
            resources.ApplyResources(this.lblPort, "lblPort");
            resources.ApplyResources(this.lblMac, "lblMac");
            resources.ApplyResources(this.btnOk, "btnOk");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.ClientSize = new System.Drawing.Size(290, 107);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblPort, this.txtPort, this.lblMac, this.txtMac, this.btnOk, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoPushConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
