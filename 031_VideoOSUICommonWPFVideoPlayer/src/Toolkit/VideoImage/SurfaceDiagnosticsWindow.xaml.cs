/*
 * Shows each Direct3D image it is given as a tab in a WPF window, in either a scaled or an
 * unscaled view. AddD3DImage and RemoveD3DImage may be called from any thread: each re-posts
 * itself to the window's dispatcher and then changes the observable collection that feeds the tab
 * control, inside a lock. Each tab model holds its image in only one of two properties, chosen by
 * the scale checkbox, and sets the other to null. Changing the checkbox applies the new choice to
 * every tab.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    /// <summary>
    /// Interaction logic for SurfaceDiagnosticsWindow.xaml
    /// </summary>
    public partial class SurfaceDiagnosticsWindow
    {
        public class TabItemModel : INotifyPropertyChanged
        {
            /// <summary>
            /// The empty handler means the setters can raise PropertyChanged without a null check,
            /// even when nothing has subscribed.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged = (e,o) => {};

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="d3DImageInfo"></param>
            public TabItemModel(VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo)
            {
                // The header is the surface pointer followed by the pixel size in parentheses, so
                // a 1920 by 1080 image ends in "(1920x1080)".
                this.TabHeader = d3DImageInfo.SurfacePointer + " (" + d3DImageInfo.D3DImage.PixelWidth + "x" + d3DImageInfo.D3DImage.PixelHeight + ")";
                this.D3DImageInfo = d3DImageInfo;
            }

            public string TabHeader { get; private set; }

            public VideoImageToD3DImageMapper.D3DImageInfo D3DImageInfo { get; private set; }

            /// <param name="scale"></param>
            public void SetD3DImage(bool scale)
            {
                // Only one property holds the image at a time, and the other is set to null, so
                // listeners on both properties learn which view is active.
                if (scale)
                {
                    this.D3DImageScale = this.D3DImageInfo.D3DImage;
                    this.D3DImageNoScale = null;
                }
                else
                {
                    this.D3DImageScale = null;
                    this.D3DImageNoScale = this.D3DImageInfo.D3DImage;
                }
            }

            private D3DImage __d3DImageScale;
            public D3DImage D3DImageScale
            {
                get => this.__d3DImageScale;
                private set
                {
                    // The event is raised only when the reference actually changes, so applying
                    // the same scale setting again raises nothing.
                    if (this.__d3DImageScale != value)
                    {
                        this.__d3DImageScale = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.D3DImageScale)));
                    }
                }
            }

            private D3DImage __d3DImageNoScale;
            public D3DImage D3DImageNoScale
            {
                get => this.__d3DImageNoScale;
                private set
                {
                    if (this.__d3DImageNoScale != value)
                    {
                        this.__d3DImageNoScale = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.D3DImageNoScale)));
                    }
                }
            }

        }

        private ObservableCollection<TabItemModel> _tabItemModels= new ObservableCollection<TabItemModel>();

        private readonly object _change3DImageLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public SurfaceDiagnosticsWindow()
        {
            this.InitializeComponent();

            // Keep this here so we don't have to change XAML file.
            this._tabControl.ItemsSource = this._tabItemModels;
        }

        /// <summary>
        /// Add a new D3DImage
        /// </summary>
        /// <param name="d3DImageInfo"></param>
        public void AddD3DImage(VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo)
        {
            // This method will be called on a different thread, calling back over to the UI thread as needed
            if (this.Dispatcher != Dispatcher.CurrentDispatcher)
            {
                // BeginInvoke queues the call and returns at once, so the calling thread does not
                // wait. The queued call runs on the UI thread and passes the dispatcher check.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate { AddD3DImage(d3DImageInfo); });
                return;
            }

            lock (this._change3DImageLock)
            {
                var tabItemModel = new TabItemModel(d3DImageInfo);

                // An indeterminate (null) checkbox state counts as unscaled, the same as
                // unchecked.
                tabItemModel.SetD3DImage(this._scaleToWindowCheckBox.IsChecked ?? false);

                this._tabItemModels.Add(tabItemModel);
            } 
        }

        /// <summary>
        /// Remove a D3DImage
        /// </summary>
        /// <param name="d3DImageInfo"></param>
        internal void RemoveD3DImage(VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo)
        {
            // This method will be called on a different thread, calling back over to the UI thread as needed
            if (this.Dispatcher != Dispatcher.CurrentDispatcher)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate { RemoveD3DImage(d3DImageInfo); });
                return;
            }

            lock (this._change3DImageLock)
            {
                // Only the first entry that matches with == is removed. Returning right after
                // Remove keeps the foreach valid, because continuing to enumerate a modified
                // ObservableCollection would throw.
                foreach(var tabItemModel in this._tabItemModels)
                {
                    if (tabItemModel.D3DImageInfo == d3DImageInfo)
                    {
                        this._tabItemModels.Remove(tabItemModel);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current checkbox state to every open tab, with null counting as unscaled, as
        /// in AddD3DImage.
        /// </summary>
        private void _scaleToWindowCheckBox_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            foreach (var tabItemModel in this._tabItemModels)
            {
                tabItemModel.SetD3DImage(this._scaleToWindowCheckBox.IsChecked ?? false);
            }
        }
    }
}
