using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// Hosts UserControlFailoverGroupEditMembers for one failover group (its name is the title):
    /// the caller moves the servers after OK from SelectedFailoverServers, in priority order. The
    /// dialog has no designer: plain OK/Cancel buttons with literal captions.
    /// </summary>
    public class DialogFailoverGroupEditMembers : HelpForm
    {
        private readonly UserControlFailoverGroupEditMembers editMembers = new UserControlFailoverGroupEditMembers { Dock = DockStyle.Fill };

        public DialogFailoverGroupEditMembers(ImageList imageList, IList<FailoverServer> serversInGroup, string groupName)
        {
            editMembers.Initialize(imageList, serversInGroup);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(editMembers);
            Controls.Add(buttons);
            Text = groupName;
            ClientSize = new Size(600, 420);
            MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public ReadOnlyCollection<FailoverServer> SelectedFailoverServers { get { return editMembers.SelectedFailoverServers; } }
    }
}
