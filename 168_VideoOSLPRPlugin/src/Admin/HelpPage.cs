/*
 * Read-only help page shown as an admin tree node; its Init and Close are empty, so the text comes
 * only from the designer-applied resources.
 */
using System.Windows.Forms;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;

namespace VideoOS.LPR.Plugin.Admin
{
    public partial class HelpPage : ItemNodeUserControl
    {
        public HelpPage()
        {
            InitializeComponent();
        }

        public override void Init(Item item)
        {
            
        }

        public override void Close()
        {
            
        }
    }
}
