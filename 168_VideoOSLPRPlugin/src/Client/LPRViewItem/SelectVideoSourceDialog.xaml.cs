/*
 * A modal dialog for choosing an LPR video source from a site tree that loads on demand.
 * Window_Loaded lists the top-level sites, sorted by name. Expanding a site node fetches its child
 * sites on a background task, plus its video sources if it is an LPR site. The nodes are then
 * built on the UI dispatcher and passed to the tree's callback. Only a node whose identifier is a
 * VideoSourceInfo counts as a selection, which enables OK. DoShowDialog returns that source only
 * when the dialog was closed with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    public partial class SelectVideoSourceDialog : Window
    {
        public static VideoSourceInfo DoShowDialog()
        {
            SelectVideoSourceDialog dialog = new SelectVideoSourceDialog { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            bool? result = dialog.ShowDialog();
            // ShowDialog returns false when Cancel is pressed and can return null. In both cases
            // no source is returned, even if one was selected.
            return result.HasValue && result.Value ? dialog.SelectedVideoSource : null;
        }

        readonly VideoOSIconSourceBase TreeImageServerConnected = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.LPR.Plugin;component/Client/LPRViewItem/Resources/icn16x16_single_serversite.png") };
        readonly VideoOSIconSourceBase TreeImageLPR = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.LPR.Plugin;component/Client/LPRViewItem/Resources/icn16x16_single_lprVideoSource.png") };

        public SelectVideoSourceDialog()
        {
            InitializeComponent();
            // The flow direction comes from the shared right-to-left utility, so right-to-left
            // languages get a mirrored layout.
            FlowDirection = VideoOS.UI.Common.WPF.Utils.RightToLeft.RtlUtility.SelectedFlowDirection;
        }

        public VideoSourceInfo SelectedVideoSource
        {
            get
            {
                // Site nodes carry SiteInfo identifiers, so selecting a site gives null here, the
                // same as selecting nothing.
                return (_lprTreeView.SelectedItem as TreeViewItemData)?.Identifier as VideoSourceInfo;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var newNodes = new List<TreeViewItemData>();

            // site (either drarivel trunk or lpr trunk)
            var fetchedSites = LPRManager.GetSites(Guid.Empty).ToList();
            // A logical string comparison orders embedded numbers by value, so "Site 2" sorts
            // before "Site 10".
            fetchedSites.Sort((x, y) => StringLogicalComparer.Compare(x.Name, y.Name));
            foreach (var site in fetchedSites)
            {
                // Every site is marked as possibly having children. This gives it an expander and
                // lets expansion raise the asynchronous event below.
                AddTreeNode(site, site.Name, true, TreeImageServerConnected, null, newNodes);
            }

            _lprTreeView.ItemsSource = newNodes;

            // Nothing is selected yet, so OK starts out disabled.
            UpdateOkButtonEnabledState();
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void _lprVideoSourceTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateOkButtonEnabledState();
        }

        private void _lprTreeView_OnItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            var newNodes = new List<TreeViewItemData>();

            // With no args or no node data, the method returns without calling CallBackMethod.
            if (args == null || args.Data == null)
            {
                return;
            }

            // Only site nodes load children. Video source nodes are created with
            // hasPossibleSubitems set to false.
            if (args.Data.Identifier is SiteInfo site)
            {
                IEnumerable<SiteInfo> fetchedSites = Enumerable.Empty<SiteInfo>();
                GetVideoSourcesResponse fetchedVideoSources = null;

                Task.Factory
                    .StartNew(() =>
                    {
                        // This runs off the UI thread. The results go into the captured locals,
                        // which the continuation reads afterwards.
                        fetchedSites = LPRManager.GetSites(site.Id);
                        if (site.IsLPRSite)
                        {
                            // While the camera system reports RetrievalInProgress, the fetch is
                            // retried every 100 ms. A null response or a finished retrieval ends
                            // the loop.
                            while (true)
                            {
                                // get videosources
                                fetchedVideoSources = LPRManager.GetVideoSources(site.Id);
                                if (fetchedVideoSources != null && fetchedVideoSources.RetrievalInProgress)
                                {
                                    // camera system is getting all cameras - try retrieve the cameras again
                                    Thread.Sleep(100);
                                    continue;
                                }

                                break;
                            }
                        }
                    })
                    .ContinueWith(t =>
                    {
                        // The continuation runs when the fetch task ends. Node building is moved
                        // onto the window's dispatcher because the tree nodes are dependency
                        // objects used by the UI.
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                        {
                            // child sites
                            foreach (var fetchedSite in fetchedSites)
                            {
                                // Child sites are added before video sources, so they appear first
                                // under the expanded site.
                                AddTreeNode(fetchedSite, fetchedSite.Name, true, TreeImageServerConnected, args.Data, newNodes);
                            }

                            // VideoSources
                            if (fetchedVideoSources != null)
                            {
                                foreach (var fetchedVideoSource in fetchedVideoSources.VideoSourceInfos)
                                {
                                    AddTreeNode(fetchedVideoSource, fetchedVideoSource.Name, false, TreeImageLPR, args.Data, newNodes);
                                }
                            }

                            // The callback is made even when newNodes is empty, so the tree gets
                            // the result of every handled expansion.
                            args.CallBackMethod(args.Data, newNodes);
                        }));
                    });
            }
        }

        /// <summary>
        /// An attached property holding each node's icon. AddTreeNode sets it, and its default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty NodeImageProperty =
            DependencyProperty.RegisterAttached("NodeImage", typeof(VideoOSIconSourceBase), typeof(SelectVideoSourceDialog), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// parent is null for top-level sites and is the expanded node for children.
        /// </summary>
        private static void AddTreeNode(object identifier, string nodeText, bool hasPossibleSubitems, VideoOSIconSourceBase nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            var newTreeNode = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            newTreeNode.SetValue(NodeImageProperty, nodeImage);
            addNodeToThisCollection.Add(newTreeNode);
        }

        /// <summary>
        /// OK is enabled exactly when the current selection resolves to a video source.
        /// </summary>
        private void UpdateOkButtonEnabledState()
        {
            if (SelectedVideoSource != null)
            {
                _okButton.IsEnabled = true;
            }
            else
            {
                _okButton.IsEnabled = false;
            }
        }
    }
}
