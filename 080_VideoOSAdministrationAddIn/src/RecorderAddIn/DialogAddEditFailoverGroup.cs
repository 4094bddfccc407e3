using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderFailoverAddIn;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    /// <summary>
    /// A new failover group from the recorder's failover tab: the name and description of
    /// DialogFailoverGroupAddRename (with its name checks), starting at the caller's free name,
    /// and the failover servers to move into it (UserControlFailoverGroupEditMembers, in priority
    /// order). The caller creates the group and moves the servers after OK.
    /// </summary>
    public class DialogAddEditFailoverGroup : DialogFailoverGroupAddRename
    {
        private readonly UserControlFailoverGroupEditMembers editMembers = new UserControlFailoverGroupEditMembers { Dock = DockStyle.Bottom, Height = 380 };

        public DialogAddEditFailoverGroup(ImageList imageList, string name)
        {
            FailoverGroupName = name;
            editMembers.Initialize(imageList, new List<FailoverServer>());
            Controls.Add(editMembers);
            ClientSize = new Size(600, 620);
        }

        public ReadOnlyCollection<FailoverServer> SelectedFailoverServers { get { return editMembers.SelectedFailoverServers; } }
    }
}
