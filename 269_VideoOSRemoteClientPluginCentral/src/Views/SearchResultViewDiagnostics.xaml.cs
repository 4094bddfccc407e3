/*
 * Displays live thumbnail-queue diagnostics as six integer dependency properties that the XAML can
 * bind to. When diagnostics are enabled and the control is not in a designer, the constructor
 * starts a background loop. About every 100 ms, the loop reads the shared ThumbnailQueue
 * instance's diagnostics and cache size and pushes them onto the UI thread through the Dispatcher.
 * The loop keeps running until Dispose cancels the token source it shares with the loop. Otherwise
 * the control collapses and starts no loop.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class SearchResultViewDiagnostics : UserControl, IDisposable
    {
        /// <summary>
        /// Each of these six int wrappers reads and writes a dependency property registered below
        /// with default 0. Bindings therefore show 0 until the first poll writes real values.
        /// </summary>
        internal int CacheSize
        {
            get => (int)GetValue(CacheSizeProperty);
            set => SetValue(CacheSizeProperty, value);
        }

        internal int ConcurrentRequests
        {
            get => (int)GetValue(ConcurrentRequestsProperty);
            set => SetValue(ConcurrentRequestsProperty, value);
        }

        internal int ActiveVideoSources
        {
            get => (int)GetValue(ActiveVideoSourcesProperty);
            set => SetValue(ActiveVideoSourcesProperty, value);
        }

        internal int IdleVideoSources
        {
            get => (int)GetValue(IdleVideoSourcesProperty);
            set => SetValue(IdleVideoSourcesProperty, value);
        }

        internal int VideoSources
        {
            get => (int)GetValue(VideoSourcesProperty);
            set => SetValue(VideoSourcesProperty, value);
        }

        internal int RequestsInQueue
        {
            get => (int)GetValue(RequestsInQueueProperty);
            set => SetValue(RequestsInQueueProperty, value);
        }
        internal static readonly DependencyProperty CacheSizeProperty = DependencyProperty.Register(nameof(CacheSize), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));
        internal static readonly DependencyProperty ConcurrentRequestsProperty = DependencyProperty.Register(nameof(ConcurrentRequests), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));
        internal static readonly DependencyProperty ActiveVideoSourcesProperty = DependencyProperty.Register(nameof(ActiveVideoSources), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));
        internal static readonly DependencyProperty IdleVideoSourcesProperty = DependencyProperty.Register(nameof(IdleVideoSources), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));
        internal static readonly DependencyProperty VideoSourcesProperty = DependencyProperty.Register(nameof(VideoSources), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));
        internal static readonly DependencyProperty RequestsInQueueProperty = DependencyProperty.Register(nameof(RequestsInQueue), typeof(int), typeof(SearchResultViewDiagnostics), new PropertyMetadata(0));

        /// <summary>
        /// Shared between the polling loop and Dispose: cancelling it is the only way the loop's
        /// while condition becomes false.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

        public SearchResultViewDiagnostics()
        {
            InitializeComponent();
            // Both conditions must hold for the loop to start: not in design mode, so designers
            // never poll the queue, and diagnostics switched on in client configuration.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) && VideoOS.Shared.ClientApplicationConfiguration.EnableDiagnostics)
            {
                Visibility = Visibility.Visible;

                System.Threading.Tasks.Task.Factory.StartNew(async () =>
                {
                    while (!_cts.IsCancellationRequested)
                    {
                        // Values are read on the background task, captured in locals, and only
                        // then handed to the UI thread. The dependency properties themselves can
                        // only be set on the dispatcher thread.
                        IThumbnailQueueDiagnostics diagnostics = ThumbnailQueue.Instance.Diagnostics;
                        int cacheSize = ThumbnailQueue.Instance.CacheSize;
                        // Awaiting the DispatcherOperation means the next delay starts only after
                        // the UI update has run, so UI updates do not pile up.
                        await Dispatcher.BeginInvoke((Action)(() =>
                        {
                            ConcurrentRequests = diagnostics.ConcurrentRequests;
                            ActiveVideoSources = diagnostics.ActiveVideoSources;
                            IdleVideoSources = diagnostics.IdleVideoSources;
                            VideoSources = diagnostics.VideoSources;
                            RequestsInQueue = diagnostics.RequestsInQueue;
                            CacheSize = cacheSize;
                        }));

                        // A 100 ms pause gives roughly ten refreshes per second, plus the time the
                        // dispatcher takes.
                        await System.Threading.Tasks.Task.Delay(100);
                    }
                });
            }
            else
            {
                // Collapsed rather than Hidden, so the disabled panel takes no layout space.
                Visibility = Visibility.Collapsed;
            }
        }

        #region IDisposable Implementation
        private bool _disposed;

        /// <summary>
        /// Runs at most once: the flag blocks repeat calls, and a call with disposing false does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing) return;
            _disposed = true;

            // Cancelling first makes the loop exit at its next condition check, which comes within
            // about one 100 ms delay.
            _cts.Cancel();
            _cts.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
