/*
 * A panel for entering an LPR server by name, id and address, each exposed as a typed value read
 * from its text box at the moment the property is read. Nothing is validated on entry, so callers
 * must check for the empty or null results.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    public partial class AddServerUserControl : UserControl
    {
        public string ServerName
        {
            get { return tbName.Text; }
        }

        public Guid Id
        {
            get
            {
                Guid id;
                // Any text that is not a GUID, including an empty box, yields Guid.Empty rather
                // than an exception.
                if (Guid.TryParse(tbId.Text, out id)) return id;
                return Guid.Empty;
            }
        }

        public Uri Uri
        {
            get
            {
                Uri result;
                // Only absolute addresses count; a relative path such as "lpr/status" gives null.
                if (Uri.TryCreate(tbAddress.Text, UriKind.Absolute, out result)) return result;
                return null;
            }
        }

        public AddServerUserControl()
        {
            InitializeComponent();
            lblName.Text = "Name:";
            lblId.Text = "Id:";
            lblAddress.Text = "Address:";
            btnNewId.Text = "new";
            lblInfo.Text = "NOTE:";
            tbInfo.Text = "This is a debug feature, and will be removed from the final version." + Environment.NewLine +
                          "This allows added (registering) an LPR server without installing one." + Environment.NewLine +
                          "In order properly to communicate with an LPR server, set the registry key:" + Environment.NewLine +
                          "'HKEY_LOCAL_MACHINE\\SOFTWARE\\Calbevia\\MeltaLio LPR Server\\ServiceInstance' on the LPR server to the specified id.";
            tbName.Text = "LPR Server 1";
            tbId.Text = "5F88AC03-8FA9-4FAF-BAE0-DD825AEDEAD7";
            tbAddress.Text = "http://127.0.0.1:22334/";
        }

        private void btnNewId_Click(object sender, EventArgs e)
        {
            // Produces the upper-case hyphenated form, which Guid.TryParse in Id reads back
            // unchanged.
            tbId.Text = Guid.NewGuid().ToString().ToUpperInvariant();
        }
    }
}
