/*
 * Shows a lazily loaded folder tree in a WPF user control and reports which folder the user
 * selects. Initialize stores the drive filter, the attribute filter and an optional starting path,
 * then InitTree shows a placeholder while a thread-pool worker enumerates special folders and
 * drives; the root nodes are built back through the control's Dispatcher. Each expansion goes
 * through ExpandNode, which first lets NodeExpanding subscribers supply the children and otherwise
 * lists subdirectories. _isInitializing and _initialPathArray are shared by root loading and every
 * expansion: they open and select nodes along the starting path until the target node is created.
 * Typed characters jump to the next visible node whose header starts with them, wrapping to the
 * top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.IO.FolderBrowser.resources;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.UI.Common.WPF.IO
{
    /// <summary>
    /// Interaction logic for FolderBrowserTreeView.xaml
    /// </summary>
    public partial class FolderBrowserTreeView : UserControl
    {
        /// <summary>
        /// Attached property holding the icon for a tree node; AddNode sets it on each
        /// FileStructureTreeViewItemData it creates, and it defaults to null.
        /// </summary>
        public static readonly DependencyProperty NodeImageProperty =
            DependencyProperty.RegisterAttached("NodeImage",
                typeof(ImageSource),
                typeof(FolderBrowserTreeView),
                new FrameworkPropertyMetadata((ImageSource)null));


        /// <summary>
        /// Raised on each expansion of a node whose identifier is a DisplayInfo, before the default
        /// listing; a subscriber that sets Handled replaces the default children with its Children
        /// list.
        /// </summary>
        public event EventHandler<NodeExpandedEventArgs> NodeExpanding;
        /// <summary>
        /// Raised after the selection moves to a node that carries a DisplayInfo, and only when
        /// someone is subscribed.
        /// </summary>
        public event EventHandler<FolderSelectionChangedEventArgs> FolderSelectionChanged;

        /// <summary>
        /// Gets node image.
        /// </summary>
        /// <param name="depObj">The tree view item.</param>
        /// <returns>The node image.</returns>
        public static ImageSource GetNodeImage(DependencyObject depObj)
        {
            // The cast means the stored value must be an ImageSource or null.
            return (ImageSource)depObj.GetValue(NodeImageProperty);
        }

        /// <summary>
        /// Sets node image.
        /// </summary>
        /// <param name="depObj">The tree view item.</param>
        /// <param name="value">The image source.</param>
        public static void SetNodeImage(DependencyObject depObj, ImageSource value)
        {
            depObj.SetValue(NodeImageProperty, value);
        }

        /// <summary>
        /// Read by AddSpecialFolders on the worker thread and by the initial-path adjustment, so it
        /// has to be set before Initialize to take effect.
        /// </summary>
        public bool ShowDesktop { get; set; }

        public bool ShowMyDocuments { get; set; }

        /// <summary>
        /// Write-only; the constructor sets a default, and the worker reads the backing field when
        /// it loads, so a replacement must be set before Initialize.
        /// </summary>
        public ImageSource TreeImageServer
        {
            set
            {
                _treeImageServer = value;
            }
        }
        
        public ImageSource TreeImageCddisk
        {
            set
            {
                _treeImageCddisk = value;
            }
        }

        public ImageSource TreeImageFixedDisk
        {
            set
            {
                _treeImageFixedDisk = value;
            }
        }

        public ImageSource TreeImageNetworkDisk
        {
            set
            {
                _treeImageNetworkDisk = value;
            }
        }

        /// <summary>
        /// Folder icon used for Desktop, My Documents and every subdirectory node.
        /// </summary>
        private ImageSource _treeImageServer = null;
        private ImageSource _treeImageCddisk = null;
        private ImageSource _treeImageFixedDisk = null;
        private ImageSource _treeImageNetworkDisk = null;

        /// <summary>
        /// Only drives whose DriveType is in this list are shown; if it is null, the Contains call
        /// throws inside the per-drive catch and every drive is skipped.
        /// </summary>
        private List<DriveType> _supportedDriveTypes;
        /// <summary>
        /// A subdirectory is hidden if it has any one of these attributes; a null list makes the
        /// enumeration throw, which produces the error entry instead of children.
        /// </summary>
        private List<System.IO.FileAttributes> _excludedFileAttributes;

        /// <summary>
        /// False when Initialize got a null or empty path; every auto-expand check tests it first.
        /// </summary>
        private bool _hasInitialPath;
        /// <summary>
        /// Stays true until the node whose full path equals _initialPath has been created; after
        /// that, neither loading nor expansion opens or selects nodes by itself.
        /// </summary>
        private bool _isInitializing = true;
        private string _initialPath;
        /// <summary>
        /// Components of _initialPath split on the directory separator, compared one by one in
        /// IsPartOfInitialPath.
        /// </summary>
        private string[] _initialPathArray;

        /// <summary>
        /// Culture of the thread that called Initialize, copied onto the worker thread so the
        /// resource strings it reads are localized the same way.
        /// </summary>
        private CultureInfo _uiCulture;

        public FolderBrowserTreeView()
        {
            InitializeComponent();

            // Pack URI into this assembly's resources; each default icon is loaded from a file
            // under it.
            const string RESOURCES_PATH = "pack://application:,,,/VideoOS.UI.Common.WPF;component/IO/FolderBrowser/resources/";
            TreeImageServer = BitmapConverter.ImageSourceFromUri(new Uri(RESOURCES_PATH + "Folder Closed Flat 16 n p.png"));
            TreeImageCddisk = BitmapConverter.ImageSourceFromUri(new Uri(RESOURCES_PATH + "CD_Drive.png"));
            TreeImageFixedDisk = BitmapConverter.ImageSourceFromUri(new Uri(RESOURCES_PATH + "Hard_Drive.png"));
            TreeImageNetworkDisk = BitmapConverter.ImageSourceFromUri(new Uri(RESOURCES_PATH + "Network_Drive.png"));
        }

        #region  initialization methods

        /// <summary>
        /// Entry point; must run after construction, and can be called again to reset the starting
        /// path and reload the roots.
        /// </summary>
        public void Initialize(List<DriveType> supportedDriveTypes, List<System.IO.FileAttributes> excludedFileAttributes, string initialPath)
        {
            _supportedDriveTypes = supportedDriveTypes;
            _excludedFileAttributes = excludedFileAttributes;

            // Example: "C:\Data\" becomes "C:\Data" and splits into ["C:", "Data"]; "C:\" becomes
            // "C:" and splits into ["C:"].
            _initialPath = initialPath;
            // remove the last character if it is a \, we don't want to split the path into an empty item at the end
            if (_initialPath != null && _initialPath.EndsWith("\\"))
            {
                _initialPath = _initialPath.Remove(_initialPath.Length - 1);
            }

            // A null path gives an empty array, so IsPartOfInitialPath would reject everything,
            // though callers check _hasInitialPath first.
            _initialPathArray = _initialPath != null ? _initialPath.Split(Path.DirectorySeparatorChar) : new string[0];
            _hasInitialPath = !string.IsNullOrEmpty(_initialPath);
            // Re-armed on every call so a repeated Initialize walks toward the new path again.
            _isInitializing = true;

            _uiCulture = Thread.CurrentThread.CurrentUICulture;
            // The culture must be captured before the worker is queued, because the worker applies
            // it as its first step.
            InitTree();
        }

        private void InitTree()
        {
            // The named tree from the XAML; if it is missing, nothing loads.
            if (_lazyTreeFileStructure != null)
            {
                List<TreeViewItemData> items = new List<TreeViewItemData>();
                // Placeholder with no identifier and no children, so ExpandNode and the selection
                // handler ignore it until the real roots replace it.
                items.Add(new TreeViewItemData(null, Strings.LoadingDrives, false, null));

                _lazyTreeFileStructure.ItemsSource = items;

                // Drive enumeration runs off the UI thread, since IsReady and the folder checks
                // can block on slow or disconnected drives.
                ThreadPool.QueueUserWorkItem(LoadDrivesThread, _lazyTreeFileStructure);
            }
        }

        /// <summary>
        /// Creates one node and appends it to the given list; the parent is recorded on the node
        /// but the node is not added to the parent here.
        /// </summary>
        private void AddNode(object identifier, bool hasPossibleSubitems, ImageSource nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection, bool expand, bool select)
        {
            string text = "";

            // Identifiers that are not DisplayInfo get an empty header.
            DisplayInfo info = identifier as DisplayInfo;
            if (info != null)
            {
                text = info.DisplayText;
            }

            FileStructureTreeViewItemData node = new FileStructureTreeViewItemData(identifier, text, hasPossibleSubitems, parent);
            // Works because the node data is itself a DependencyObject; the icon travels with the
            // data, not with the visual container.
            FolderBrowserTreeView.SetNodeImage(node, nodeImage);
            node.IsSelected = select;
            node.IsExpanded = expand;

            // add it to the collection
            addNodeToThisCollection.Add(node as TreeViewItemData);
        }

        /// <summary>
        /// Runs on a pool thread: builds the list of root entries (special folders first, then
        /// drives), then moves to the UI thread to turn them into nodes.
        /// </summary>
        private void LoadDrivesThread(object loadAndGrowTreeViewObj)
        {
            LoadAndGrowTreeView.LoadAndGrowTreeView loadAndGrowTreeView = loadAndGrowTreeViewObj as LoadAndGrowTreeView.LoadAndGrowTreeView;

            // Without this, Strings values used here would follow the pool thread's default
            // culture instead of the caller's.
            Thread.CurrentThread.CurrentUICulture = _uiCulture;

            if (loadAndGrowTreeView != null)
            {
                List<DisplayInfo> drivesReadyToUse = new List<DisplayInfo>();
                List<TreeViewItemData> result = new List<TreeViewItemData>();

                try
                {
                    // Added before the drives, so Desktop and My Documents appear at the top.
                    AddSpecialFolders(drivesReadyToUse);

                    var drives = DriveInfo.GetDrives();
                    if (drives != null)
                    {
                        foreach (var drive in drives)
                        {
                            try
                            {
                                // IsReady filters out drives that cannot be read right now, such
                                // as a CD drive with no disc; any exception on one drive skips
                                // only that drive.
                                if (_supportedDriveTypes.Contains(drive.DriveType) && drive.IsReady)
                                {
                                    DriveDisplayInfo driveDisplayInfo = new DriveDisplayInfo(drive);
                                    switch (drive.DriveType)
                                    {
                                        case DriveType.CDRom:
                                            driveDisplayInfo.IconCollapsed = _treeImageCddisk;
                                            break;

                                        case DriveType.Fixed:
                                            driveDisplayInfo.IconCollapsed = _treeImageFixedDisk;
                                            break;

                                        case DriveType.Network:
                                            driveDisplayInfo.IconCollapsed = _treeImageNetworkDisk;
                                            break;

                                        // Any other supported type, for example Removable, shows
                                        // the fixed-disk icon.
                                        default:
                                            driveDisplayInfo.IconCollapsed = _treeImageFixedDisk;
                                            break;
                                    }

                                    drivesReadyToUse.Add(driveDisplayInfo);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure outside the per-drive handling discards everything, including
                    // special folders, and leaves one error entry as the only root.
                    drivesReadyToUse.Clear();
                    CustomDisplayInfo info = new CustomDisplayInfo(Strings.ErrorUnknown);
                    drivesReadyToUse.Add(info);
                }
                
                // ItemsSource must be set on the UI thread, so node building and assignment run
                // through the control's Dispatcher.
                this.Dispatcher.InvokeOrCall(new Action(() =>
                {
                    string initialRootPath = "";
                    if (_hasInitialPath)
                    {
                        // Example with ShowDesktop: a path under the desktop becomes "<desktop
                        // display name>\Sub", GetPathRoot returns "" for that relative form, and
                        // the text before the first backslash becomes the root, which matches the
                        // Desktop entry's DisplayText.
                        string adjustedInitialPath = GetInitPathWithRespectToSpecialFolders();
                        initialRootPath = Path.GetPathRoot(adjustedInitialPath);
                        // GetPathRoot("C:") returns "C:", so the backslash is added to give "C:\",
                        // the same form GetPathRoot("C:\Data") returns.
                        if (initialRootPath.EndsWith(":"))
                        {
                            initialRootPath += "\\";
                        }
                        int pos = adjustedInitialPath.IndexOf("\\");
                        if (string.IsNullOrWhiteSpace(initialRootPath) && pos > 0)
                        {
                            initialRootPath = adjustedInitialPath.Substring(0, pos);
                        }
                    }
                    foreach (DisplayInfo driveInfo in drivesReadyToUse)
                    {
                        bool select = false;
                        bool expand = false;
                        if (_isInitializing && _hasInitialPath)
                        {
                            // A root matches either by its display text, for special folders, or
                            // by its full path, for drives.
                            if (initialRootPath == driveInfo.DisplayText || initialRootPath == driveInfo.FullPath)
                            {
                                select = true;
                                // When the starting path is the root itself, that root is the
                                // target and initialization ends here.
                                if (_initialPath.Equals(driveInfo.FullPath))
                                {
                                    _isInitializing = false;
                                    expand = true;
                                }
                            }
                        }
                        // In effect, a root on the starting path is created expanded, and it is
                        // selected only when it is the target itself.
                        AddNode(driveInfo, true, driveInfo.IconCollapsed, null, result, select, expand);
                    }

                    // Replacing ItemsSource removes the loading placeholder.
                    loadAndGrowTreeView.ItemsSource = result;
                }));
            }
        }

        /// <summary>
        /// Each special folder is added only when its flag is on and the directory exists, and uses
        /// the plain folder icon.
        /// </summary>
        private void AddSpecialFolders(List<DisplayInfo> drivesReadyToUse)
        {
            if (ShowDesktop)
            {
                var desktop = Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
                if (Directory.Exists(desktop))
                {
                    var dirInfo = new DirectoryDisplayInfo(new System.IO.DirectoryInfo(desktop), Strings.DesktopDisplayName);
                    dirInfo.IconCollapsed = _treeImageServer;
                    drivesReadyToUse.Add(dirInfo);
                }
            }
            if (ShowMyDocuments)
            {
                // SpecialFolder.Personal is the user's Documents folder.
                var myDocuments = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                if (Directory.Exists(myDocuments))
                {
                    var dirInfo = new DirectoryDisplayInfo(new System.IO.DirectoryInfo(myDocuments), Strings.MyDocumentsDisplayName);
                    dirInfo.IconCollapsed = _treeImageServer;
                    drivesReadyToUse.Add(dirInfo);
                }
            }
        }

        /// <summary>
        /// Rewrites the starting path so that a special folder prefix becomes that folder's display
        /// name, which lets the root match compare it against DisplayText.
        /// </summary>
        private string GetInitPathWithRespectToSpecialFolders()
        {
            string path = _initialPath;
            // StartsWith here is case-sensitive, so a path typed in different case keeps its real
            // drive root and matches a drive instead.
            if (ShowDesktop && path.StartsWith(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory)))
            {
                path = path.Replace(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), Strings.DesktopDisplayName);
            }
            if (ShowMyDocuments && path.StartsWith(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)))
            {
                path = path.Replace(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Strings.MyDocumentsDisplayName);
            }
            return path;
        }

        #endregion

        /// <summary>
        /// Returns the container that follows currentItem in top-to-bottom visible order, entering
        /// expanded children first. When nothing follows, it returns the deepest item it started
        /// from, so a caller sees its own input again and knows it hit the bottom.
        /// </summary>
        private TreeViewItem FindNextItem(TreeViewItem currentItem, bool walkIntoSubtree, TreeViewItem hasBeenAtTheBottom = null)
        {
            // Utility function to find next TreeViewItem below currentItem
            if (walkIntoSubtree && currentItem != null && currentItem.IsExpanded)
            {
                // Only realized containers are found; a collapsed or not yet generated subtree
                // gives null and the walk moves on to siblings.
                TreeViewItem item = currentItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                if (item != null)
                {
                    return item;
                }
            }

            if (currentItem != null)
            {
                ItemsControl parentBrowser = ItemsControl.ItemsControlFromItemContainer(currentItem);
                if (parentBrowser != null)
                {
                    int i = parentBrowser.ItemContainerGenerator.IndexFromContainer(currentItem);
                    int count = parentBrowser.Items.Count;
                    // Last root item: there is nothing below it. Example: from the last leaf under
                    // the last root, the recursion reaches that root with the leaf in
                    // hasBeenAtTheBottom and returns the leaf.
                    if (parentBrowser is TreeView && i == count - 1)
                    {
                        if (hasBeenAtTheBottom != null)
                        {
                            return hasBeenAtTheBottom;
                        }
                        else
                        {
                            return currentItem;
                        }
                    }
                    // Scans forward for the next sibling that has a container.
                    while (i < count)
                    {
                        ++i;
                        TreeViewItem item = parentBrowser.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                        if (item != null)
                        {
                            return item;
                        }
                    }

                    // No next sibling: climb to the parent without re-entering its subtree,
                    // carrying the original deepest item along.
                    TreeViewItem parentItem = parentBrowser as TreeViewItem;
                    if (parentItem != null)
                    {
                        if (hasBeenAtTheBottom == null)
                        {
                            return FindNextItem(parentItem, false, currentItem);
                        }
                        else
                        {
                            return FindNextItem(parentItem, false, hasBeenAtTheBottom);
                        }
                    }
                }
            }

            return null;
        }

        #region tree view

        /// <summary>
        /// Tree callback that supplies the children of a node that has just been expanded; the
        /// returned list becomes that node's children.
        /// </summary>
        private List<TreeViewItemData> LazyTreeFileStructure_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // Returns null rather than an empty list when the tree passes no data.
            if (args == null || args.Data == null)
            {
                return null;
            }

            return ExpandNode(args.Data);
        }

        /// <summary>
        /// Placeholder and error nodes have no DisplayInfo and get no children.
        /// </summary>
        private List<TreeViewItemData> ExpandNode(TreeViewItemData nodeData)
        {
            List<TreeViewItemData> replacementChildren;

            DisplayInfo info = nodeData.Identifier as DisplayInfo;
            if (info == null)
            {
                return new List<TreeViewItemData>();
            }

            #region Triggers

            NodeExpandedEventArgs eventArgs = new NodeExpandedEventArgs(info);

            // Copying the delegate first keeps a subscriber that unsubscribes between the check
            // and the call from causing a null call.
            EventHandler<NodeExpandedEventArgs> nodeExpanding = NodeExpanding;
            if (nodeExpanding != null)
            {
                nodeExpanding(this, eventArgs);

                // Nodes supplied by subscribers are never auto-expanded or selected, so they do
                // not take part in the initial-path walk.
                if (eventArgs.Handled)
                {
                    replacementChildren = new List<TreeViewItemData>();
                    // Each supplied child keeps its own MightHaveChildren flag and icon.
                    foreach (DisplayInfo child in eventArgs.Children)
                    {
                        AddNode(child, child.MightHaveChildren, child.IconCollapsed, nodeData, replacementChildren, false, false);
                    }
                    return replacementChildren;
                }
            }
            #endregion

            // Any other DisplayInfo, such as the error entry created for the roots, yields no
            // children.
            if (nodeData.Identifier is DriveDisplayInfo)
            {
                return ExpandNode(nodeData.Identifier as DriveDisplayInfo, nodeData);
            }
            else if (nodeData.Identifier is DirectoryDisplayInfo)
            {
                return ExpandNode(nodeData.Identifier as DirectoryDisplayInfo, nodeData);
            }
            return new List<TreeViewItemData>();
        }

        /// <summary>
        /// Lists the subdirectories of a folder node, dropping excluded ones and marking the nodes
        /// that lie on the starting path.
        /// </summary>
        List<TreeViewItemData> ExpandNode(DirectoryDisplayInfo currentDirectoryInfo, TreeViewItemData data)
        {
            List<TreeViewItemData> result = new List<TreeViewItemData>();
            if (currentDirectoryInfo == null)
            {
                return result;
            }
            try
            {
                // A folder that has disappeared since its node was created gets a single error
                // entry instead of children.
                if (currentDirectoryInfo.DirectoryInfo.Exists)
                {
                    foreach (var dir in currentDirectoryInfo.DirectoryInfo.GetDirectories())
                    {
                        bool exclude = false;
                        // Example: with [Hidden, System] excluded, a folder whose attributes are
                        // Directory | Hidden is dropped at the first match.
                        foreach (var excludedFileAttribute in _excludedFileAttributes)
                        {
                            if (dir.Attributes.HasFlag(excludedFileAttribute))
                            {
                                exclude = true;
                                break;
                            }
                        }
                        if (!exclude)
                        {
                            bool expand = false;
                            bool select = false;
                            // Each folder that is a prefix of the starting path is created
                            // expanded; the one equal to it is also selected and ends
                            // initialization.
                            if (_isInitializing && _hasInitialPath && IsPartOfInitialPath(dir.FullName))
                            {
                                expand = true;
                                if (_initialPath.Equals(dir.FullName))
                                {
                                    _isInitializing = false;
                                    select = true;
                                }
                            }
                            
                            // Only nodes under folders use the desktop.ini name; children listed
                            // directly under a drive keep their plain names.
                            string displayName = GetDisplayName(dir);
                            AddNode(new DirectoryDisplayInfo(dir, displayName), true, _treeImageServer, data, result, expand, select);
                        }
                    }
                }
                else
                {
                    // The error entry has no identifier, so expanding or selecting it does
                    // nothing.
                    result.Add(new TreeViewItemData(null, Strings.ErrorOpenFolder, false, data));
                }
            }
            catch (Exception)
            {
                // A failure partway through the loop, for example from reading a desktop.ini,
                // keeps the nodes already added and appends the error entry after them.
                result.Add(new TreeViewItemData(null, Strings.ErrorOpenFolder, false, data));
            }
            return result;
        }

        /// <summary>
        /// For folders marked System, shows the name given by a LocalizedResourceName line in that
        /// folder's desktop.ini; all other folders keep their own name.
        /// </summary>
        private static string GetDisplayName(DirectoryInfo directoryInfo)
        {
            // Localization handling
            const string localizedResourceNamePrefix = "LocalizedResourceName";
            // Returned unchanged when there is no desktop.ini or no matching line.
            string displayName = directoryInfo.Name;

            // Bail early if not system folder
            if ((directoryInfo.Attributes & FileAttributes.System) != FileAttributes.System)
            {
                return displayName;
            }

            // Read desktop.ini for localized resource name
            string desktopIniFilePath = Path.Combine(directoryInfo.FullName, "desktop.ini");
            // Any read error propagates to the calling ExpandNode and becomes its error entry.
            if (File.Exists(desktopIniFilePath))
            {
                foreach (string line in File.ReadLines(desktopIniFilePath))
                {
                    if (line.StartsWith(localizedResourceNamePrefix))
                    {
                        // Skips the prefix plus one character, the '=':
                        // "LocalizedResourceName=Foo" gives "Foo". The value is shown as written,
                        // with no resource lookup.
                        displayName = line.Substring(localizedResourceNamePrefix.Length + 1, line.Length - localizedResourceNamePrefix.Length - 1);
                        break;
                    }
                }
            }

            return displayName;
        }

        /// <summary>
        /// Lists the top-level folders of a drive, using the same filters and initial-path marking
        /// as the folder version, with the drive's own error text.
        /// </summary>
        List<TreeViewItemData> ExpandNode(DriveDisplayInfo driveDisplayInfo, TreeViewItemData data)
        {
            List<TreeViewItemData> result = new List<TreeViewItemData>();
            if (driveDisplayInfo == null)
            {
                return result;
            }
            try
            {
                // The drive name is its root path, so this enumerates the root directory.
                DirectoryInfo sdirInfo = new DirectoryInfo(driveDisplayInfo.DriveInfo.Name);
                if (sdirInfo.Exists)
                {
                    foreach (DirectoryInfo dir in sdirInfo.GetDirectories())
                    {
                        bool exclude = false;
                        foreach (var excludedFileAttribute in _excludedFileAttributes)
                        {
                            if (dir.Attributes.HasFlag(excludedFileAttribute))
                            {
                                exclude = true;
                                break;
                            }
                        }
                        if (!exclude)
                        {
                            bool expand = false;
                            bool select = false;
                            if (_isInitializing && _hasInitialPath && IsPartOfInitialPath(dir.FullName))
                            {
                                expand = true;
                                if (_initialPath.Equals(dir.FullName))
                                {
                                    _isInitializing = false;
                                    select = true;
                                }
                            }
                            
                            // Drive-level folders use dir.Name directly; no desktop.ini lookup is
                            // done here.
                            AddNode(new DirectoryDisplayInfo(dir, dir.Name), true, _treeImageServer, data, result, expand, select);
                        }
                    }
                }
                else
                {
                    // The drive may have gone away since loading, for example a removed disc.
                    result.Add(new TreeViewItemData(null, Strings.ErrorOpenDrive, false, data));
                }
            }
            catch (Exception)
            {
                result.Add(new TreeViewItemData(null, Strings.ErrorOpenDrive, false, data));
            }
            return result;
        }

        /// <summary>
        /// True when every component of path equals the matching component of the starting path, so
        /// the path is the starting path or one of its ancestors. Example with "C:\Data\Logs":
        /// "C:\Data" is true, "C:\Dat" is false, "C:\Data\Logs\Old" is false because it has more
        /// components.
        /// </summary>
        private bool IsPartOfInitialPath(string path)
        {
            // we need to split the path to examine each part
            string[] pathArray = path.Split(Path.DirectorySeparatorChar);
            // The == comparison below is ordinal and case-sensitive.
            int pathArrayLength = pathArray.Length;
            // cannot be if the path is longer than the initial path
            if (pathArrayLength > _initialPathArray.Length)
            {
                return false;
            }
            for (int i = 0; i < pathArrayLength; i++)
            {
                // if the parts aren't the same -> cannot be
                if (_initialPathArray[i] != pathArray[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scrolls the new selection into view, then reports it with a parent path when the
        /// selected node has none.
        /// </summary>
        private void TreeViewFileStructure_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The container is brought into view even when the rest of the handler returns early.
            TreeViewItem item = _lazyTreeFileStructure.SelectedTreeViewItem;
            if (item != null)
            {
                item.BringIntoView();
            }
            if (_lazyTreeFileStructure == null || _lazyTreeFileStructure.SelectedItem == null)
            {
                return;
            }

            TreeViewItemData itemData = _lazyTreeFileStructure.SelectedItem as TreeViewItemData;
            if (itemData == null)
            {
                return;
            }

            DisplayInfo info = itemData.Identifier as DisplayInfo;
            if (info == null)
            {
                return;
            }

            // let UI know
            EventHandler<FolderSelectionChangedEventArgs> folderSelectionChanged = FolderSelectionChanged;
            if (folderSelectionChanged == null)
            {
                return;
            }
            // ParentPath stays null unless the selected node has no full path; then the parent's
            // path is used, or the grandparent's when the parent has none either.
            string parentPath = null;
            if (string.IsNullOrWhiteSpace(info.FullPath) && itemData.Parent != null)
            {
                DisplayInfo parentInfo = itemData.Parent.Identifier as DisplayInfo;
                if (parentInfo != null)
                {
                    parentPath = parentInfo.FullPath;
                }
                if (string.IsNullOrWhiteSpace(parentPath) && itemData.Parent.Parent != null)
                {
                    parentInfo = itemData.Parent.Parent.Identifier as DisplayInfo;
                    if (parentInfo != null)
                    {
                        parentPath = parentInfo.FullPath;
                    }
                }
            }
            
            // The handler runs on the UI thread, so subscribers can update the UI directly.
            folderSelectionChanged(this, new FolderSelectionChangedEventArgs(info, parentPath));
        }

        /// <summary>
        /// Type-ahead: moves the selection to the next visible node whose header starts with the
        /// typed text, ignoring case and wrapping past the bottom.
        /// </summary>
        private void LazyTreeFileStructure_TextInput(object sender, TextCompositionEventArgs e)
        {
            string searchValue = e.Text;

            if (string.IsNullOrWhiteSpace(searchValue))
            {
                return;
            }
            // ToLower uses the current culture, the same as for the headers below, so both sides
            // are lowered the same way.
            searchValue = searchValue.ToLower();

            TreeViewItem startItem = _lazyTreeFileStructure.SelectedTreeViewItem;
            if (startItem == null)
            {
                return;
            }

            // The search starts below the selection, so typing the same letter again moves on to
            // the next match.
            var candidate = FindNextItem(startItem, true);
            if (startItem == candidate)
            {
                // Either hit the bottom of the tree or root item
                // Start from top instead
                candidate = _lazyTreeFileStructure.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                // With no realized root container there is nothing to search.
                if (candidate == null)
                {
                    return;
                }
            }

            // The loop ends on a match, on a null candidate, or once it comes back around to the
            // starting item without a match.
            while (startItem != candidate)
            {
                if (candidate == null)
                {
                    return;
                }

                // Only FileStructureTreeViewItemData nodes are matched; placeholder entries are
                // skipped.
                var item = candidate.DataContext as FileStructureTreeViewItemData;
                if (item != null)
                {
                    var currentItemHeader = item.Header as string;
                    if (!string.IsNullOrEmpty(currentItemHeader))
                    {
                        // Selecting the data item lets the tree move the selection, which raises
                        // SelectedItemChanged.
                        if (currentItemHeader.ToLower().StartsWith(searchValue))
                        {
                            item.IsSelected = true;
                            break;
                        }
                    }
                }

                // Then modify candidate and try searching again
                var prevCandidate = candidate;
                candidate = FindNextItem(candidate, true);
                // Getting the same item back means the bottom was reached, so the search wraps to
                // the first root.
                if (prevCandidate == candidate)
                {
                    candidate = _lazyTreeFileStructure.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the newly selected node's DisplayInfo and, when that has no path, the nearest
    /// ancestor path found.
    /// </summary>
    public class FolderSelectionChangedEventArgs : EventArgs
    {
        public DisplayInfo Info { get; private set; }
        public string ParentPath { get; private set; }

        internal FolderSelectionChangedEventArgs(DisplayInfo info, string parentPath)
        {
            Info = info;
            ParentPath = parentPath;
        }
    }

    /// <summary>
    /// Win32 WNetGetConnection from mpr.dll: fills remoteName with the network name mapped to a
    /// local device name; length is the buffer size in characters going in and may be updated
    /// coming out, and 0 means success.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report the failure; ThrowOnUnmappableChar
        /// makes unmappable characters throw instead of being replaced.
        /// </summary>
        [DllImport("mpr.dll", CallingConvention = CallingConvention.Winapi
                            , CharSet = CharSet.Unicode, SetLastError = true, ThrowOnUnmappableChar = true)]
        public static extern int WNetGetConnection(
                    string localName,
                    StringBuilder remoteName,
                    ref int length
                );
    }

    /// <summary>
    /// Passed to NodeExpanding subscribers; Info is the node being expanded.
    /// </summary>
    public class NodeExpandedEventArgs : EventArgs
    {
        /// <summary>
        /// Starts false; Children is used only when a subscriber sets this to true.
        /// </summary>
        public bool Handled { get; set; }
        public DisplayInfo Info { get; private set; }
        /// <summary>
        /// Fresh empty list per expansion; subscribers add entries to it, and it must not contain
        /// null, since ExpandNode reads each entry's properties.
        /// </summary>
        public IList<DisplayInfo> Children { get; private set; }
        internal NodeExpandedEventArgs(DisplayInfo info)
        {
            Handled = false;
            Info = info;
            Children = new List<DisplayInfo>();
        }
    }
}
