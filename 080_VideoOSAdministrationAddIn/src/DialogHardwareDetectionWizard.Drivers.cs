using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's drivers page (its code was lost with the other pages'): the visible drivers of
    /// DriverSelections under their group (HardwareDriverGroupOther without one), each with its check
    /// box; a group's box checks or clears all of its drivers. The choice is written back when the
    /// page is left forward, and Next stays enabled while a driver is checked.
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        private bool _driverTreeChecking;

        private void PrepareDriversTabPage()
        {
            // As the scan ranges page: filled from the selections only the first time.
            if (driverTree.Nodes.Count == 0)
            {
                driverTree.Override.NodeStyle = NodeStyle.CheckBox;
                driverTree.BeginUpdate();
                _driverTreeChecking = true;
                foreach (DriverSelection driver in DriverSelections.Items.Where(d => d.Visible))
                {
                    string group = string.IsNullOrEmpty(driver.ResolvedGroupName) ? HardwareDetectionResources.HardwareDriverGroupOther : driver.ResolvedGroupName;
                    UltraTreeNode groupNode = driverTree.Nodes[group] ?? driverTree.Nodes.Add(group, group);
                    UltraTreeNode driverNode = groupNode.Nodes.Add(driver.Number.ToString(System.Globalization.CultureInfo.InvariantCulture), driver.Name);
                    driverNode.Tag = driver;
                    driverNode.CheckedState = driver.Selected ? CheckState.Checked : CheckState.Unchecked;
                }
                foreach (UltraTreeNode groupNode in driverTree.Nodes)
                    DriverGroupReflectChildren(groupNode);
                _driverTreeChecking = false;
                driverTree.EndUpdate();
            }
            FindDriversBtnNextState();
        }

        private bool ValidateAndSaveDriversTabPage()
        {
            foreach (UltraTreeNode driverNode in driverTree.Nodes.Cast<UltraTreeNode>().SelectMany(g => g.Nodes.Cast<UltraTreeNode>()))
                ((DriverSelection)driverNode.Tag).Selected = driverNode.CheckedState == CheckState.Checked;
            return true;
        }

        private void btnSelectAllDrivers_Click(object sender, EventArgs e)
        {
            SetAllDrivers(CheckState.Checked);
        }

        private void btnClearAllDrivers_Click(object sender, EventArgs e)
        {
            SetAllDrivers(CheckState.Unchecked);
        }

        private void SetAllDrivers(CheckState state)
        {
            foreach (UltraTreeNode groupNode in driverTree.Nodes)
                groupNode.CheckedState = state;
        }

        private void driverTree_AfterCheck(object sender, NodeEventArgs e)
        {
            if (_driverTreeChecking)
                return;
            _driverTreeChecking = true;
            try
            {
                if (e.TreeNode.Tag is DriverSelection)
                {
                    DriverGroupReflectChildren(e.TreeNode.Parent);
                }
                else
                {
                    foreach (UltraTreeNode driverNode in e.TreeNode.Nodes)
                        driverNode.CheckedState = e.TreeNode.CheckedState;
                }
            }
            finally
            {
                _driverTreeChecking = false;
            }
            FindDriversBtnNextState();
        }

        private void driverTree_MouseUp(object sender, MouseEventArgs e)
        {
            // Nothing of the lost page says what a mouse release did besides checking (AfterCheck).
        }

        private static void DriverGroupReflectChildren(UltraTreeNode groupNode)
        {
            groupNode.CheckedState = groupNode.Nodes.Cast<UltraTreeNode>().All(n => n.CheckedState == CheckState.Checked) ? CheckState.Checked : CheckState.Unchecked;
        }

        private void FindDriversBtnNextState()
        {
            btnNext.Enabled = driverTree.Nodes.Cast<UltraTreeNode>().Any(g => g.Nodes.Cast<UltraTreeNode>().Any(n => n.CheckedState == CheckState.Checked));
        }
    }
}
