using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Class inheriting from Infragistic UltraTree to check recording servers only: the root node
    /// (all recording servers, keyed by their group's id) and one node a recorder beneath it
    /// </summary>
    public class RecorderOnlyTree : UltraTree
    {
        private IContainer components;

        /// <summary>
        /// The public RecorderOnlyTree constructor
        /// </summary>
        public RecorderOnlyTree()
        {
            components = new Container();
        }

        /// <summary>
        /// Creates the root node and a check box node for each recorder of the configurationManager.
        /// </summary>
        /// <param name="configurationManager">Map configurationManager</param>
        /// <param name="imageList">Image list</param>
        public void Load(ConfigurationManager configurationManager, ImageList imageList)
        {
            ImageList = imageList;

            BeginUpdate();
            Nodes.Clear();

            UltraTreeNode root = new UltraTreeNode(RecorderGroupings.AllRecordingServers.ToString(), Properties.Forms.NodeAllRecordingServersGroup);
            root.Override.NodeStyle = NodeStyle.CheckBox;
            Nodes.Add(root);

            foreach (Recorder recorder in configurationManager.Recorders.Values)
            {
                UltraTreeNode newNode = new UltraTreeNode(recorder.ID.ToString(), recorder.Name);
                newNode.Override.NodeStyle = NodeStyle.CheckBox;
                newNode.Tag = recorder;
                root.Nodes.Add(newNode);
            }
            ExpandAll();
            EndUpdate();
        }

        /// <summary>
        /// Checks the node of a recorder; null checks the root node (all recording servers). A
        /// recorder that is not in the tree checks nothing.
        /// </summary>
        /// <param name="recorder">Recorder</param>
        public void CheckRecorderNode(Recorder recorder)
        {
            UltraTreeNode node = recorder == null ? Nodes[0] : Nodes[0].Nodes[recorder.ID.ToString()];
            if (node != null)
                node.CheckedState = CheckState.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
