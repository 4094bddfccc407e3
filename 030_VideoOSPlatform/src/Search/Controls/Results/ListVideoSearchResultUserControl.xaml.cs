/*
 * Shows one search result as a list row: it binds the row to the result data and fetches a
 * thumbnail through the shared thumbnail queue. Init sets the data context and the loading state,
 * then requests the preview. Close clears the image and marks any pending request as canceled. UI
 * updates from the request callback are posted back to the scheduler captured on the calling
 * thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Search.Controls.Results
{
    internal partial class ListVideoSearchResultUserControl
    {
        private ICancelableRequest _imageRequest;

        public ListVideoSearchResultUserControl()
        {
            InitializeComponent();
        }

        public override void Init(SearchResultData searchResultData)
        {
            if (searchResultData == null)
            {
                throw new ArgumentNullException("searchResultData");
            }
            DataContext = searchResultData;
            // Loading is switched on before the request, so it stays on until the callback ends
            // it, whether or not an image arrives.
            IsLoading = true;
            GeneratePreview();
        }

        public override void Close()
        {
            PreviewImage.Source = null;
            if (_imageRequest != null)
            {
                _imageRequest.Canceled = true;
                _imageRequest = null;
            }
        }

        private void GeneratePreview()
        {
            var resultData = DataContext as SearchResultData;
            if (resultData == null)
            {
                PreviewImage.Source = null;
                if (_imageRequest != null)
                {
                    _imageRequest.Canceled = true;
                    _imageRequest = null;
                }
            }
            else
            {
                // This is captured here, on the thread that calls Init, so the continuations below
                // set IsLoading and the image source on that thread's context.
                TaskScheduler originalScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                // The callback converts BitmapData when present and otherwise just ends the
                // loading state.
                _imageRequest = ThumbnailQueue.Instance.Enqueue(resultData.Item, resultData.TriggerTime, new Size(), data =>
                {
                    if (data == null || data.BitmapData == null)
                    {
                        Task.Factory.StartNew(() => { IsLoading = false; }, CancellationToken.None, TaskCreationOptions.None, originalScheduler);
                        return;
                    }
                    ThumbnailQueue.Instance.ConvertToBitmapSource(data.BitmapData).ContinueWith(task =>
                    {
                        // If the conversion faults or is canceled, the preview stays empty, but
                        // the loading state still ends.
                        var bitmapSource = task.Status == TaskStatus.RanToCompletion ? task.Result : null;
                        PreviewImage.Source = bitmapSource;
                        IsLoading = false;
                    }, originalScheduler);
                });
            }
        }
    }
}
