/*
 * Fetches thumbnails for alarm-view lines in batches. Each FetchImages call gets a new sub-job id
 * and queues one thumbnail request per line that has a camera and no image yet. Replies tagged
 * with an older sub-job id are dropped, so only the latest batch reaches ImageReceivedEvent.
 * LineEntry ties each request back to its line.
 */
using System;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.Data;
using VideoOS.Event.PlatformPlugin.Client.AlarmView.ImageServer;
using System.Collections.ObjectModel;
using VideoOS.Platform.Messaging;
using System.Diagnostics;
using VideoOS.Event.PlatformPlugin.Shared;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class ImageFetcher<TItem> where TItem : ObservableItem
    {
        public event ImageReceivedHandler ImageReceivedEvent;

        public void FetchImages(ObservableCollection<TItem> items)
        {
            // Bumping the id before queueing makes replies to earlier calls fail the check in the
            // loaded handler.
            _jobState.SubJobId = ++_fetchId;
            _thumbFetcher.SetJobState(_jobState);

            foreach (TItem item in items)
            {
                var observableItem = (ObservableItem)item;
                var cameraId = observableItem.FirstCameraId;
                if (cameraId != Guid.Empty && !observableItem.ImageFetched)
                {
                    // SpecifyKind only labels the stored time as UTC and does not shift its value.
                    var time = DateTime.SpecifyKind(observableItem.Time, DateTimeKind.Utc);
                    var line = new LineEntry(observableItem, time);
                    var sequenceEntry = new SequenceEntry(cameraId, time, time, time, line);
                    var thumbRequest =
                        new ThumbRequest(_jobState.JobId, _jobState.SubJobId, 0, new ISequenceEntry[] { sequenceEntry }, time, CommonData.ValidImageOffset);
                    _thumbFetcher.StartFetchThumb(thumbRequest);
                }
            }
        }

        /// <summary>
        /// Unsubscribes before closing, so no reply arriving during shutdown is forwarded.
        /// </summary>
        public void Close()
        {
            _thumbFetcher.ThumbsLoadedEvent -= _thumbFetcher_ThumbsLoadedEvent;
            _thumbFetcher.Close();
            _thumbLoader.Close();
        }

        private void OnImageReceived(ThumbsLoadedEventArgs e)
        {
            var handle = ImageReceivedEvent;
            if (handle != null)
                handle(e);
        }

        /// <summary>
        /// Runs for each loaded thumbnail. An exception from a subscriber is written to the trace
        /// instead of reaching the fetcher.
        /// </summary>
        void _thumbFetcher_ThumbsLoadedEvent(object sender, ThumbsLoadedEventArgs e)
        {
            if (e.Request.SubJobId == _fetchId)
            {
                try
                {
                    OnImageReceived(e);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ImageFetcher on image receive failed: " + ex.Message);
                }
            }
        }

        private ThumbLoader _thumbLoader;
        private ThumbFetcher _thumbFetcher;
        private int _fetchId;
        private JobState _jobState;
        private IImageExporterFactory _imageExporterFactory = new ImageExporterFactory();
        private ISettings _settings = new SettingsManager();

        public ImageFetcher()
        {
            _thumbLoader = new ThumbLoader(_settings, _imageExporterFactory);
            _thumbFetcher = new ThumbFetcher(_settings, _thumbLoader);
            _thumbFetcher.ThumbsLoadedEvent += _thumbFetcher_ThumbsLoadedEvent;
            // The job id stays fixed for the fetcher's lifetime; only SubJobId changes with each
            // batch.
            _jobState = new JobState(Guid.NewGuid(), DateTime.MinValue, null, 0, 0, null, _fetchId);
        } 

        public delegate void ImageReceivedHandler(ThumbsLoadedEventArgs e);
    }

    public class LineEntry : Entry
    {
        public ObservableItem Line { get; private set; }

        public LineEntry(ObservableItem line, DateTime utcTime)
            : base(line.FirstCameraId, utcTime, utcTime, utcTime)
        {
            Line = line;
        }

        /// <summary>
        /// Two entries are duplicates when they wrap lines with the same ID, whatever their times.
        /// Entries of any other type never match.
        /// </summary>
        public override bool IsDuplicate(IEntry entry)
        {
            var entry2 = entry as LineEntry;
            if (entry2 == null) return false;
            return Line.ID == entry2.Line.ID;
        }
    }
}
