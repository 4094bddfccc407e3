/*
 * Requests one thumbnail for each item that has a camera and no image yet, and passes the loaded
 * thumbnails on through ImageReceivedEvent. One JobState is reused for every request. Each
 * FetchImages call raises its sub-job number, and the loaded handler forwards only results tagged
 * with the newest number, so answers for an earlier batch are dropped. Close detaches the handler
 * and then shuts down the fetcher and loader in the background.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Fetches thumbnail images for items and provides them asynchrously.
    /// </summary>
    public class ImageFetcher<TItem> where TItem : ObservableItem
    {
        private ThumbLoader _thumbLoader;
        private ThumbFetcher _thumbFetcher;
        private int _fetchId;
        private JobState _jobState;
        
        public delegate void ImageReceivedHandler(ThumbsLoadedEventArgs e);
        public event ImageReceivedHandler ImageReceivedEvent;

        private IImageExporterFactory _imageExporterFactory = new ImageExporterFactory();
        
        public ImageFetcher()
        {
            _thumbLoader = new ThumbLoader(_imageExporterFactory, new DrarivelLoggerWrapper(), null);
            _thumbFetcher = new ThumbFetcher(_thumbLoader, null);
            _thumbFetcher.ThumbsLoadedEvent += _thumbFetcher_ThumbsLoadedEvent;

            // The job id stays the same for the fetcher's lifetime; only SubJobId changes,
            // starting here from 0.
            _jobState = new JobState(Guid.NewGuid(), DateTime.MinValue, null, 0, 0, null, _fetchId);
        }

        public void FetchImages(ObservableCollection<TItem> items)
        {
            // Example: the first call uses sub-job 1 and the second uses 2; a late result still
            // tagged 1 then fails the check in the loaded handler and is discarded.
            int subJobId = ++_fetchId;
            _jobState.SubJobId = subJobId;

            _thumbFetcher.SetJobState(_jobState);

            foreach (TItem i in items)
            {
                ObservableItem item = i as ObservableItem;
                Guid fetchId = item.FirstCameraId;
                if (fetchId != Guid.Empty && item.ImageFetched == false)
                {
                    // SpecifyKind only relabels the time as UTC; it does not convert the value.
                    DateTime time = DateTime.SpecifyKind(item.Time, DateTimeKind.Utc);

                    // The LineEntry carries the item itself, so whoever receives the loaded
                    // thumbnails can tell which item each image belongs to.
                    LineEntry eltimeEntry = new LineEntry(item, time);
                    SequenceEntry timeEntry = new SequenceEntry(fetchId, time, time, time, eltimeEntry);

                    ThumbRequest thumbrequest = new ThumbRequest(_jobState.JobId, _jobState.SubJobId, 0,
                                                                 new ISequenceEntry[] { timeEntry }, time, CommonData.ValidImageOffset);
                    
                    _thumbFetcher.StartFetchThumb(thumbrequest);
                }
            }
        }

        public void Close()
        {
            _thumbFetcher.ThumbsLoadedEvent -= _thumbFetcher_ThumbsLoadedEvent;

            // The shutdown runs on a thread-pool task, so the caller does not wait for it;
            // unsubscribing first stops results that arrive meanwhile from being raised.
            Task.Run(() =>
            {                
                CloseFetcherAndLoader(_thumbFetcher, _thumbLoader);
            });
        }

        private static void CloseFetcherAndLoader(ThumbFetcher fetcher, ThumbLoader loader)
        {
            fetcher.Close();
            loader.Close();
        }

        void OnImageReceived(ThumbsLoadedEventArgs e)
        {
            if (this.ImageReceivedEvent != null)
                this.ImageReceivedEvent(e);
        }

        void _thumbFetcher_ThumbsLoadedEvent(object sender, ThumbsLoadedEventArgs e)
        {
            // Compares against the current counter rather than the number the request was sent
            // with, so only the latest batch gets through.
            if (e.Request.SubJobId == _fetchId)
            {
                try
                {
                    OnImageReceived(e);
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(@"ImageFetcher on image receive failed: " + exc.Message);
                }
            }
        }
    }
}
