/*
 * Browses drives and directories through an injected IFileSystemLoader, loading a node's children
 * only when it is first expanded or walked through. The public Load(loader, path) must run first,
 * because every query goes through FileSystemLoader. Loading clears the tree, adds one node per
 * drive, then walks the requested path from its root, loading each level and selecting nodes so
 * the selection ends on the deepest node it reached. Node keys are lower-cased paths, so lookups
 * ignore case. Loader failures are reported in message boxes and leave the affected node unloaded,
 * so a later expansion tries again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    public class FileSystemTree : TreeBase
    {
        private IFileSystemLoader FileSystemLoader;
        private IContainer components;

        public FileSystemTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CurrentPath is read before Load clears the nodes, so the current selection is restored
        /// after the rebuild.
        /// </summary>
        public void RefreshTree()
        {
            Load(CurrentPath);
        }

        /// <summary>
        /// Call this to initialize the tree after the UltraTree is constructed from the Designer Windows Form Designer 
        /// </summary>
        /// <param name="fileSystemLoader"></param>
        /// <param name="path"></param>
        public void Load(IFileSystemLoader fileSystemLoader, string path)
        {
            // CheckOnExpand shows a "+" on each node until the node is expanded and its children
            // are checked, which fits the lazy loading.
            Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            FileSystemLoader = fileSystemLoader;
            Load(path);
        }

        private void Load(string path)
        {
            ImageList = App.ImageList;
            DirectoryInfoTree.CollapsedIcon = GetImageListBitmap(IconDefinition.FolderClosed);
            DirectoryInfoTree.ExpandedIcon = GetImageListBitmap(IconDefinition.FolderOpen);
            try
            {
                BeginUpdate();
                Nodes.Clear();
                LoadDrives();

                // Forces expansion of all nodes that resembles the current path. Could, of course, be a real lot...
                SelectPath(path);

                // When the path matched no node but drives exist, this falls back to SelectNode
                // with a null key.
                if (SelectedNodes.Count == 0 && Nodes.Count > 0)
                    SelectNode((string)null);
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Select and expand the nodes in the entered path
        /// </summary>
        /// <param name="path"></param>
        public void SelectPath(string path)
        {
            // Example: with the current selection "C:\a" and path "C:\a\b", the prefixes are
            // "C:\", "C:\a" and "C:\a\b"; the first two lie on the selected branch and only have
            // their children loaded, while "C:\a\b" is selected and then loaded. During Load the
            // tree is empty, so CurrentPath is "" and every prefix is selected in turn.
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var p in GetPathStrings(path))
                {
                    var node = GetNodeByPath(p);
                    // Stops at the first prefix with no node, for example when its parent's
                    // directory query failed.
                    if (node == null) break;
                    if (IsSameOrAncestorPath(p, CurrentPath) && (!PathsAreEqual(p, path) || PathsAreEqual(p, CurrentPath)))
                    {
                        // Loading children is skipped when the target is already the selection, so
                        // reselecting the current path queries nothing.
                        if (!PathsAreEqual(path, CurrentPath))
                            EnsureDirectoriesLoaded(node, Forms.TreeNodeExpanding); // Default Infragistics behaviour, causing "+"-sign to stay there
                    }
                    else
                    {
                        // Lower-casing matches the key that FileSystemTreeNodeBase gives each
                        // node.
                        var key = p.ToLowerInvariant();
                        SelectNode(key);
                        if (!PathsAreEqual(path, CurrentPath))
                            EnsureDirectoriesLoaded(node, Forms.TreeNodeExpanding); // Default Infragistics behaviour, causing "+"-sign to stay there
                    }
                }
            }
        }

        public string CurrentPath
        {
            get
            {
                // Returns an empty string, not null, when nothing is selected, and SelectPath
                // relies on that.
                if (SelectedNodes.Count == 0)
                    return string.Empty;
                return (SelectedNodes[0] as FileSystemTreeNodeBase).FilePath;
            }            
        }

        public FileSystemTreeNodeBase CurrentSelectedNode
        {
            get
            {
                if (SelectedNodes.Count == 0)
                    return null;
                return SelectedNodes[0] as FileSystemTreeNodeBase;
            }            
        }    

        /// <summary>
        /// Returns the path and all its ancestors, root first; "C:\a\b" gives "C:\", "C:\a",
        /// "C:\a\b". When Path.GetPathRoot throws ArgumentException the result is empty, so
        /// SelectPath does nothing.
        /// </summary>
        private static string[] GetPathStrings(string path)
        {
            var pathStrings = new List<string>();
            string root = string.Empty;

            try
            {
                root = Path.GetPathRoot(path);
            }
            catch (ArgumentException)
            {
                return pathStrings.ToArray();
            }

            var currentPath = path;

            while (!string.Equals(root, currentPath, StringComparison.OrdinalIgnoreCase))
            {
                pathStrings.Insert(0, currentPath);
                currentPath = Path.GetDirectoryName(currentPath);
            }

            pathStrings.Insert(0, root);

            return pathStrings.ToArray();
        }

        // BEGIN // LOAD DATA
        private bool LoadDrives()
        {
            string[] drives;
            try
            {
                // A localized loader exception shows its own message, as does
                // UnauthorizedAccessException, while any other exception gets a generic resource
                // text; each case returns false and adds no drive nodes.
                drives = FileSystemLoader.QueryDrives();
            }
            catch (FileSystemLoaderLocalizedException e)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                return false;
            }
            catch (Exception e)
            {
                if (e is UnauthorizedAccessException)
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                else
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.FileSystemTreeQueryDrivesFailedUnknownError, this);
                return false;
            }
            
            foreach (var drive in drives)
            {
                // A drive string such as "C:" gets the key "c:\", which matches the lower-cased
                // root produced by GetPathStrings.
                var node = new DriveNode(drive + @"\", drive);
                var normalImage = GetImageListBitmap(IconDefinition.StorageOverview);

                node.Tag = new DriveInfoTree(drive, normalImage);
                node.Override.NodeAppearance.Image = node.Info.RenderIcon(null);
                Nodes.Add(node);
            }
            return true;
        }

        private bool LoadDirectories(FileSystemTreeNodeBase parentNode)
        {
            string[] directories;
            
            try
            {
                // The loader returns bare directory names, and CreateDirectoryNode combines each
                // with the parent's path.
                directories = FileSystemLoader.QueryDirectories(parentNode.FilePath);
            }
            catch (FileSystemLoaderLocalizedException e)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                // Returning false leaves the parent's DirectoriesLoaded unset, so the next
                // expansion queries again.
                return false;
            }            
            catch (Exception e)
            {
                if (e is UnauthorizedAccessException)
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                else
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.FileSystemTreeQueryDirectoriesFailedUnknownError, this);
                return false;
            }

            foreach (var directory in directories)
            {
                CreateDirectoryNode(parentNode, directory);
            }
            return true;
        }

        private static void CreateDirectoryNode(FileSystemTreeNodeBase parentNode, string directory)
        {
            var node = new DirectoryNode(Path.Combine(parentNode.FilePath, directory), directory);
            node.Tag = new DirectoryInfoTree(directory);
            // New directory nodes start with the closed-folder image, and
            // OnAfterExpand/OnAfterCollapse swap it as the node opens or closes.
            node.Override.NodeAppearance.Image = node.Info.RenderIcon(false);
            parentNode.Nodes.Add(node);
        }

        protected override void OnAfterExpand(NodeEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (e.TreeNode.Tag is DirectoryInfoTree)
            {
                e.TreeNode.Override.NodeAppearance.Image = (e.TreeNode.Tag as DirectoryInfoTree).RenderIcon(true);
            }
            base.OnAfterExpand(e);
        }

        private FileSystemTreeNodeBase GetNodeByPath(string path)
        {
            return GetNodeByKey(path.ToLowerInvariant()) as FileSystemTreeNodeBase;
        }

        protected override void OnAfterCollapse(NodeEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (e.TreeNode.Tag is DirectoryInfoTree)
            {
                e.TreeNode.Override.NodeAppearance.Image = (e.TreeNode.Tag as DirectoryInfoTree).RenderIcon(false);
            }
            base.OnAfterCollapse(e);
        }

        protected override void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");
            var node = e.TreeNode as FileSystemTreeNodeBase;
            try
            {
                // Children must exist before the expansion happens; if loading throws,
                // App.ShowExceptionCheck4Rethrow decides between rethrowing and cancelling the
                // expansion.
                EnsureDirectoriesLoaded(node, Forms.TreeNodeExpanding);
            }
            catch (Exception ex)
            {
                if (App.ShowExceptionCheck4Rethrow(ex))
                    throw;
                e.Cancel = true;
            }
        }

        private void EnsureDirectoriesLoaded(FileSystemTreeNodeBase parentNode, string loadingNodeTextFormat)
        {
            // Each node is queried once at most after a successful load.
            if (parentNode.DirectoriesLoaded) return;
            var orgText = parentNode.Text;
            try
            {
                // The node text is formatted with the loading format and painted by Update before
                // BeginUpdate suspends painting, so the user sees it while the query runs; finally
                // restores the text and repaints.
                parentNode.Text = string.Format(loadingNodeTextFormat, parentNode.Text);
                Update();
                BeginUpdate();
                if (LoadDirectories(parentNode))
                    parentNode.DirectoriesLoaded = true;
            }
            finally
            {
                parentNode.Text = orgText;
                EndUpdate();
                Update();								
            }
        }
        // END // LOAD DATA

        // BEGIN // CREATE FOLDER FUNCTIONALITY
        public void CreateFolder(string folderName)
        {
            if (CurrentSelectedNode == null)
                throw new InvalidOperationException("The tree has no current selected path");

            // Both separator kinds are rejected so the name stays a single path segment.
            if (folderName.Contains(Path.DirectorySeparatorChar))
                throw new ArgumentException(string.Format("Invalid character '{0}' in name.", Path.DirectorySeparatorChar), "folderName");
            if (folderName.Contains(Path.AltDirectorySeparatorChar))
                throw new ArgumentException(string.Format("Invalid character '{0}' in name.", Path.AltDirectorySeparatorChar), "folderName");

            var root = CurrentSelectedNode.FilePath;
            var newPath = Path.Combine(root, folderName);
            var newPathRoot = Path.GetDirectoryName(newPath);
            // Catches names that Path.Combine treats as rooted; with root "C:\a" and name "D:x"
            // the combined path is "D:x", its directory is "D:", and the name is rejected.
            if (!PathsAreEqual(root, newPathRoot))
                throw new ArgumentException("Folder must not specify a structure", "folderName");

            try
            {
                FileSystemLoader.CreateDirectory(newPath);
            }
            catch (FileSystemLoaderLocalizedException e)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                return;
            }
            catch (Exception e)
            {
                if (e is UnauthorizedAccessException)
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.Message, this);
                else
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.FileSystemTreeCreateFolderFailedUnknownError, this);
                return;
            }

            // A node is added only when the parent's children are already loaded; otherwise the
            // parent's first load reads the new folder from disk.
            if (CurrentSelectedNode.DirectoriesLoaded)
                CreateDirectoryNode(CurrentSelectedNode, folderName);

            // The parent is the current selection, so this walk loads its children and selects the
            // new folder.
            SelectPath(newPath);
        }

        private static bool IsSameOrAncestorPath(string ancestor, string path)
        {
            // The comparison ignores case and needs a segment boundary: "C:\a" is an ancestor of
            // "C:\a\b" but not of "C:\ab", and "C:\" matches because it ends with a separator.
            if (!path.StartsWith(ancestor, StringComparison.OrdinalIgnoreCase)) return false;
            if (path.Length == ancestor.Length || ancestor.EndsWith(Path.DirectorySeparatorChar.ToString()) || ancestor.EndsWith(Path.AltDirectorySeparatorChar.ToString())) return true;
            var c = path[ancestor.Length];
            return c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar;
        }

        private static bool PathsAreEqual(string path1, string path2)
        {
            // Trailing separators are trimmed before the case-insensitive compare, so "C:\a\"
            // equals "c:\A" and "C:\" equals "C:".
            path1 = path1.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            path2 = path2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(path1, path2, StringComparison.OrdinalIgnoreCase);
        }
        // END // CREATE FOLDER FUNCTIONALITY

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // FileSystemTree
            // 
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
    }
}
