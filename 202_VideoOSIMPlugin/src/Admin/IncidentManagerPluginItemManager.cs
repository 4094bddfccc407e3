using System.Windows.Forms;
using VideoOS.Platform.Admin;

namespace VideoOS.IM.Plugin.Admin
{
    /// <summary>
    /// The Management Client's item manager of the incident manager's own node: its detail page
    /// manages the incident properties.
    /// </summary>
    public class IncidentManagerPluginItemManager : ItemManager
    {
        public override UserControl GenerateDetailUserControl()
        {
            return new IncidentManagerPluginUserControl();
        }
    }
}
