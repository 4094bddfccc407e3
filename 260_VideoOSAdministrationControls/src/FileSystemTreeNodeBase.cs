/*
 * Base node for the file-system tree, keyed by its lower-cased path for case-insensitive lookup
 * while FilePath keeps the original casing. DirectoriesLoaded records whether children have been
 * queried. DriveNode and DirectoryNode expose Tag as their typed info object, which is null when
 * Tag holds another type.
 */
using System;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.Controls
{
    public abstract class FileSystemTreeNodeBase : UltraTreeNode
    {
        public bool DirectoriesLoaded { get; set; }
        public string FilePath { get; private set; }
               
        public FileSystemTreeNodeBase(string path, String text)
            : base(path.ToLowerInvariant(), text)
        {
            FilePath = path;
        }
    }

    public class DriveNode : FileSystemTreeNodeBase
    {
        public DriveNode(string path, string text)
            : base(path, text)
        {
        }

        public DriveInfoTree Info
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return Tag as DriveInfoTree; }
        }
    }

    public class DirectoryNode : FileSystemTreeNodeBase
    {
        public DirectoryNode(string path, string text)
            : base(path, text)
        {
        }

        public DirectoryInfoTree Info
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return Tag as DirectoryInfoTree; }
        }
    }
}
