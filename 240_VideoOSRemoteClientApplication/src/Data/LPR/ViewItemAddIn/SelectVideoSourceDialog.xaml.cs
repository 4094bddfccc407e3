/*
 * Lets the user pick an LPR video source from a tree of sites that loads as it is expanded.
 * Window_Loaded fills the root with sites. Expanding a site node fetches its child sites, and for
 * LPR sites its video sources, on a background task. The new nodes are then built on the UI thread
 * and handed to the tree's callback. SelectedVideoSource is non-null only when the selected node
 * wraps a VideoSourceInfo. That value enables the OK button and is what DoShowDialog returns after
 * OK.
 */
extern alias lpr;
using System;
using System.Collections.Generic;
using System.Windows;
using C5;
using lpr::VideoOS.LPRPlugin.Communication;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    /// <inheritdoc />
    public partial class SelectVideoSourceDialog : Window
    {
        /// <summary>
        /// Both icons are created in Window_Loaded from tree view resources and are shared by the
        /// root and expansion paths that add nodes.
        /// </summary>
        private VideoOSIconSourceBase TreeImageServerConnected;
        private VideoOSIconSourceBase TreeImageLPR;

        /// <summary>
        /// Shows dialog for the user to choose the LPR VideoSource
        /// </summary>
        /// <returns></returns>
        public static VideoSourceInfo DoShowDialog()
        {
            var dialog = new SelectVideoSourceDialog();
            dialog.Owner = System.Windows.Application.Current.MainWindow;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The dialog is registered with the theme controller before it is shown, so it opens
            // already themed.
            Application.ControllerManager.ThemeController.AddWpfControl(dialog, true);
            var result = dialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only a true result, set by the OK handler,
            // yields a selection.
            if (result.HasValue && result.Value)
            {
                // Read after the window has closed, from the tree's last selected item.
                return dialog.SelectedVideoSource;
            }
            return null;
        }

        /// <summary>
        /// Return selected VideoSource
        /// </summary>
        public VideoSourceInfo SelectedVideoSource
        {
            get
            {
                // Site nodes carry SiteInfo identifiers, so the as-cast gives null for them and
                // only video source nodes count as a selection.
                if (_lprTreeView.SelectedItem is TreeViewItemData item)
                    return item.Identifier as VideoSourceInfo;

                return null;
            }
        }

        /// <summary>
        /// Used only to sort the root site list, while child nodes from expansion keep the order in
        /// which they were fetched.
        /// </summary>
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectVideoSourceDialog"/> class.
        /// </summary>
        public SelectVideoSourceDialog()
        {
            InitializeComponent();
            // Matches the layout direction of the selected UI language.
            FlowDirection = VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedFlowDirection;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TreeImageServerConnected = new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource() { BitmapSource = _lprTreeView.TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage };
            TreeImageLPR = new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource() { BitmapSource = _lprTreeView.TryFindResource("ScTreeLPRVideoSourceImage") as System.Windows.Media.Imaging.BitmapImage };

            var nodes = new List<TreeViewItemData>();

            // Every root site is added as expandable, with the server icon and no parent.
            foreach (var site in LPRManager.GetSites(Guid.Empty))
            {
                AddTreeNode(site, site.Name, true, TreeImageServerConnected, null, nodes);
            }
            nodes.Sort(_nodeComparer);
            _lprTreeView.ItemsSource = nodes;

            // Nothing is selected yet, so OK starts disabled.
            UpdateOkButtonEnabledState();
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // This value becomes ShowDialog's result in DoShowDialog.
            DialogResult = true;
            Close();
        }

        private void _lprVideoSourceTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Re-checked on every selection change, so moving from a video source to a site
            // disables OK again.
            UpdateOkButtonEnabledState();
        }

        private void _lprTreeView_OnItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            // Filled on the UI thread, then passed to the callback, which is skipped when args,
            // its data or a SiteInfo identifier is missing.
            var resultNodes = new List<TreeViewItemData>();
            if (args != null && args.Data != null)
            {
                if (args.Data.Identifier is SiteInfo site)
                {
                    // Starts empty, so if GetSites throws, the continuation still runs and adds no
                    // child sites.
                    IEnumerable<SiteInfo> sites = new ArrayList<SiteInfo>();
                    GetVideoSourcesResponse videoSources = null;

                    // The lookups run off the UI thread because the polling below can block.
                    Task.Factory.StartNew(() =>
                    {
                        sites = LPRManager.GetSites(site.Id);
                        if (site.IsLPRSite)
                        {
                            // Polls every 100 ms until the response is null or no longer reports
                            // retrieval in progress.
                            while (true)
                            {
                                videoSources = LPRManager.GetVideoSources(site.Id);
                                if (videoSources == null || !videoSources.RetrievalInProgress)
                                    break;
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    })
                        .ContinueWith(t =>
                        {
                              // Nodes and the callback touch the tree, so they are marshalled back
                              // onto the dispatcher.
                              Dispatcher.BeginInvoke(
                                System.Windows.Threading.DispatcherPriority.Normal,
                                new Action(delegate
                                {
                                    foreach (var childSite in sites)
                                    {
                                        AddTreeNode(childSite, childSite.Name, true, TreeImageServerConnected, args.Data, resultNodes);
                                    }
                                   
                                    // Null when the site is not an LPR site or the lookup returned
                                    // null.
                                    if (videoSources != null)
                                    {
                                        foreach (var lprVideoSource in videoSources.VideoSourceInfos)
                                        {
                                            // Video sources are leaves (no possible subitems) with
                                            // the LPR icon, listed after the child sites.
                                            AddTreeNode(lprVideoSource, lprVideoSource.Name, false, TreeImageLPR, args.Data, resultNodes);
                                        }
                                    }
                                   
                                    // Tell the TreeView (synchronously) that the work is done
                                        args.CallBackMethod.Invoke(args.Data, resultNodes);
                                }));
                        });
                }
            }
        }

        private static void AddTreeNode(object identifier, string nodeText, bool hasPossibleSubitems, VideoOSIconSourceBase nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            // Each node keeps a link to its parent, which is null for root sites.
            var node = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            TreeViewProperties.SetNodeImage(node, nodeImage);
            addNodeToThisCollection.Add(node);
        }

        private void UpdateOkButtonEnabledState()
        {
            if (SelectedVideoSource != null)
                _okButton.IsEnabled = true;
            else
                _okButton.IsEnabled = false;
        }
    }
}
