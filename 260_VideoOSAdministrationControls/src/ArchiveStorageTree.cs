/*
 * Builds a tree of recording servers, each one's recording storages and each storage's archive
 * storages, read from App.VmoClient.ManagementServer, and lets callers check, uncheck and collect
 * the archive storage nodes. Load discards the old nodes and rebuilds everything: LoadTreeNodes
 * makes the root, then LoadRecordingServers, LoadRecordingStorages and LoadArchiveStorages nest
 * the lower levels. Each child node is keyed by its object's Id string and tagged with an info
 * object that supplies its icon and its underlying object. Only archive storage nodes get a
 * checkbox. The check and uncheck methods look nodes up by key, so Load must run first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// アーカイブストレージを表示するために使用されるツリー。
    /// </summary>
    public class ArchiveStorageTree : TreeBase
    {
        /// <summary>
        /// Designer component container, disposed in Dispose only when disposing is true.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the ArchiveStorageTree class.
        /// </summary>
        public ArchiveStorageTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 完全なツリーを作成（再作成）して読み込みます。以前のデータは破棄されます。
        /// </summary>
        public void Load()
        {
            // These apply to the whole tree; LoadTreeNodes also turns off label editing on the
            // root node itself.
            ImageList = App.ImageList;
            Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
            try
            {
                // EndUpdate sits in finally so painting resumes even if reading from the
                // management server throws. Clearing first makes repeated calls to Load rebuild
                // rather than append.
                BeginUpdate();
                Nodes.Clear();
                ArchiveStorageTreeRootNode rootNode = LoadTreeNodes();
                Nodes.Add(rootNode);
                rootNode.Expanded = true;
            }
            finally
            {
                EndUpdate();
            }

            // Selection and repaint happen after EndUpdate, once the rebuilt tree is live.
            SelectRootNode();
            Update();
        }

        private ArchiveStorageTreeRootNode LoadTreeNodes()
        {
            string rootNodeDisplayText = Forms.TopNodeInTreeRecorders;
            IconDefinition icon = IconDefinition.Servers;
            // The root key is a fresh Guid on every load, so it cannot clash with the object-Id
            // keys of the child nodes.
            var rootNode = new ArchiveStorageTreeRootNode(Guid.NewGuid().ToString(), rootNodeDisplayText)
            {
                Override =
                {
                    NodeAppearance =
                    {
                        Image = GetImageListBitmap((int)icon)
                    },
                    LabelEdit = DefaultableBoolean.False
                }
            };

            LoadRecordingServers(rootNode);
            return rootNode;
        }

        private static void LoadRecordingServers(ArchiveStorageTreeRootNode rootNode)
        {
            foreach (RecordingServer recordingServer in App.VmoClient.ManagementServer.RecordingServers)
            {
                var recordingServerNode = new RecordingServerNode(recordingServer.Id.ToString(), recordingServer.Name);
                // Tag must be set before Info is read, because Info is Tag cast to the info type;
                // without it Info is null and the RenderIcon call throws.
                recordingServerNode.Tag = new RecordingServerInfoTree(recordingServer);

                recordingServerNode.Override.NodeAppearance.Image = recordingServerNode.Info.RenderIcon(null);
                // Children are filled in before the server node is added to the root.
                LoadRecordingStorages(recordingServerNode);

                rootNode.Nodes.Add(recordingServerNode);
            }
        }

        private static void LoadRecordingStorages(RecordingServerNode recordingServerNode)
        {
            // Same pattern one level down; RecordingServer comes from the Tag the caller has just
            // set.
            foreach (RecordingStorage recordingStorage in recordingServerNode.RecordingServer.RecordingStorages)
            {
                var recordingStorageNode = new RecordingStorageNode(recordingStorage.Id.ToString(), recordingStorage.Name);
                recordingStorageNode.Tag = new RecordingStorageInfoTree(recordingStorage);

                recordingStorageNode.Override.NodeAppearance.Image = recordingStorageNode.Info.RenderIcon(null);
                LoadArchiveStorages(recordingStorageNode);

                recordingServerNode.Nodes.Add(recordingStorageNode);
            }
        }

        private static void LoadArchiveStorages(RecordingStorageNode recordingStorageNode)
        {
            foreach (ArchiveStorage archiveStorage in recordingStorageNode.RecordingStorage.ArchiveStorages)
            {
                var archiveStorageNode = new ArchiveStorageNode(archiveStorage.Id.ToString(), archiveStorage.Name);
                archiveStorageNode.Tag = new ArchiveStorageInfoTree(archiveStorage);

                archiveStorageNode.Override.NodeAppearance.Image = archiveStorageNode.Info.RenderIcon(null);
                // Archive storages are the leaves and the only checkable nodes, so the check
                // methods below act only on this level.
                archiveStorageNode.Override.NodeStyle = NodeStyle.CheckBox;

                recordingStorageNode.Nodes.Add(archiveStorageNode);
            }
        }

        /// <summary>
        /// 対応するノードのチェックを行う。
        /// </summary>
        /// <param name="archiveStorage">
        /// アーカイブストレージ
        /// </param>
        /// <returns>成功した場合は true、失敗した場合は false。</returns>
        public bool SetArchiveStorageChecked(ArchiveStorage archiveStorage)
        {
            if (archiveStorage == null)
            {
                throw new ArgumentNullException("archiveStorage");
            }

            // The node is found by the storage's Id, the key used in LoadArchiveStorages. A
            // missing node, or a node of another type under that key, returns false rather than
            // throwing, for example when Load has not run.
            var archiveStorageNode = GetNodeByKey(archiveStorage.Id) as ArchiveStorageNode;
            if (archiveStorageNode == null)
            {
                return false;
            }

            archiveStorageNode.CheckedState = CheckState.Checked;
            return true;
        }

        /// <summary>
        /// 対応するノードのチェックを外す。
        /// </summary>
        /// <param name="archiveStorage">
        /// アーカイブストレージ
        /// </param>
        /// <returns>成功した場合は true、失敗した場合は false。</returns>
        public bool SetArchiveStorageUnchecked(ArchiveStorage archiveStorage)
        {
            if (archiveStorage == null)
            {
                throw new ArgumentNullException("archiveStorage");
            }

            // Same lookup as SetArchiveStorageChecked; false means no archive storage node has
            // this key.
            var archiveStorageNode = GetNodeByKey(archiveStorage.Id) as ArchiveStorageNode;
            if (archiveStorageNode == null)
            {
                return false;
            }

            archiveStorageNode.CheckedState = CheckState.Unchecked;
            return true;
        }

        /// <summary>
        /// Gets the checked archive storages
        /// </summary>
        /// <returns>チェックされているアーカイブストレージ配列。</returns>
        public ArchiveStorage[] GetCheckedArchiveStorages()
        {
            var checkedArchiveStorageNodes = new System.Collections.Generic.List<ArchiveStorageNode>();
            // The search starts at the top-level nodes, so the result keeps tree order: server,
            // then storage, then archive storage.
            FindCheckedNodes(Nodes, checkedArchiveStorageNodes);

            return checkedArchiveStorageNodes.Select(node => node.ArchiveStorage).ToArray();
        }

        private void FindCheckedNodes(TreeNodesCollection nodesCollection, System.Collections.Generic.List<ArchiveStorageNode> checkedArchiveStorageNodes)
        {
            foreach (var node in nodesCollection)
            {
                // Nodes that are not archive storage nodes are skipped but still searched, so the
                // recursion passes through the root, server and storage levels to reach the
                // leaves.
                var archiveStorageNode = node as ArchiveStorageNode;
                if (archiveStorageNode != null && archiveStorageNode.CheckedState == CheckState.Checked)
                {
                    checkedArchiveStorageNodes.Add(archiveStorageNode);
                }

                FindCheckedNodes(node.Nodes, checkedArchiveStorageNodes);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Visual Studio generated stuff

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
