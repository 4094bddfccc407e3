using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Mobile.Server.Service.Mainform
{
    /// <summary>
    /// The debug window of the "-x" start: shows that the service runs; closing it stops the service.
    /// </summary>
    internal class MainForm : Form
    {
        public MainForm(MainService service)
        {
            Text = service.ServiceName;
            ClientSize = new Size(400, 60);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = service.ServiceName + " is running." });
        }
    }
}
