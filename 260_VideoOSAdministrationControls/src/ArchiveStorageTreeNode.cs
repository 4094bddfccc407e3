using VideoOS.Management.VmoClient;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.WpfControls;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// アーカイブストレージツリーノードの抽象ベースクラス
    /// </summary>
    public abstract class ArchiveStorageTreeNodeBase : UltraTreeNode
    {
        /// <summary>
        /// Initializes a new instance of the ArchiveStorageTreeNodeBase class
        /// </summary>
        public ArchiveStorageTreeNodeBase(string key, string text)
            : base(key, text)
        {
        }

        /// <summary>
        /// Gets the VmoObject
        /// </summary>
        public abstract VmoObject VmoObject { get; }
    }
    /// <summary>
    /// ツリーのルートノード。
    /// </summary>
    public class ArchiveStorageTreeRootNode : ArchiveStorageTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the ArchiveStorageTreeRootNode class.
        /// </summary>
        public ArchiveStorageTreeRootNode(string key, string text)
            : base(key, text)
        {
        }

        /// <inheritdoc />
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get
            {
                // The root stands for no management object, so callers must expect null here.
                return null;
            }
        }
    }

    /// <summary>
    /// 録画サーバーを表すツリーノード。
    /// </summary>
    public class RecordingServerNode : ArchiveStorageTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the RecordingServerNode class.
        /// </summary>
        public RecordingServerNode(string key, string text)
            : base(key, text)
        {
        }

        /// <inheritdoc />
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get
            {
                // Returns null even though the node has a server. Use RecordingServer to reach it.
                return null;
            }
        }

        /// <summary>
        /// 録画サーバ。
        /// </summary>
        public RecordingServer RecordingServer
        {
            [DebuggerStepThrough]
            get
            {
                // Throws NullReferenceException when Tag holds no RecordingServerInfoTree.
                return Info.RecordingServer;
            }
        }

        /// <summary>
        /// 録画サーバー。
        /// </summary>
        public RecordingServerInfoTree Info
        {
            [DebuggerStepThrough]
            get
            {
                // The as cast yields null when Tag is unset or of another type, so Tag must be set
                // right after construction, as ArchiveStorageTree does.
                return Tag as RecordingServerInfoTree;
            }
        }
    }

    /// <summary>
    /// 録画ストレージを表すツリーノード。
    /// </summary>
    public class RecordingStorageNode : ArchiveStorageTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the RecordingStorageNode class.
        /// </summary>
        public RecordingStorageNode(string key, string text)
            : base(key, text)
        {
        }

        /// <inheritdoc />
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get
            {
                // Same object as RecordingStorage. Both go through Info and need Tag set.
                return Info.RecordingStorage;
            }
        }

        /// <summary>
        /// 録画ストレージ。
        /// </summary>
        public RecordingStorage RecordingStorage
        {
            [DebuggerStepThrough]
            get
            {
                return Info.RecordingStorage;
            }
        }

        /// <summary>
        /// 録画ストレージ。
        /// </summary>
        public RecordingStorageInfoTree Info
        {
            [DebuggerStepThrough]
            get
            {
                // Null unless Tag holds a RecordingStorageInfoTree.
                return Tag as RecordingStorageInfoTree;
            }
        }
    }

    /// <summary>
    /// アーカイブストレージを表すツリーノード。
    /// </summary>
    public class ArchiveStorageNode : ArchiveStorageTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the ArchiveStorageNode class.
        /// </summary>
        public ArchiveStorageNode(string key, string text)
            : base(key, text)
        {
        }

        /// <inheritdoc />
        public override VmoObject VmoObject
        {
            [DebuggerStepThrough]
            get
            {
                // Same object as ArchiveStorage, which GetCheckedArchiveStorages reads.
                return Info.ArchiveStorage;
            }
        }

        /// <summary>
        /// アーカイブストレージ。
        /// </summary>
        public ArchiveStorage ArchiveStorage
        {
            [DebuggerStepThrough]
            get
            {
                return Info.ArchiveStorage;
            }
        }

        /// <summary>
        /// アーカイブストレージ。
        /// </summary>
        public ArchiveStorageInfoTree Info
        {
            [DebuggerStepThrough]
            get
            {
                // Null unless Tag holds an ArchiveStorageInfoTree, in which case VmoObject and
                // ArchiveStorage throw.
                return Tag as ArchiveStorageInfoTree;
            }
        }
    }
}
