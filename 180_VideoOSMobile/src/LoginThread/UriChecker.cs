/*
 * Checks in the background which of several URIs answer an HTTP GET within a timeout and reports
 * the outcome through a callback. Construction copies the URIs into checker entries and starts a
 * task that sends one request for each entry still in the Started state. The task polls every 100
 * ms until no entry is Started or the timeout passes, then aborts and marks any stragglers as
 * Timeout. It logs every entry and calls the callback on that background thread. The request
 * callbacks and the polling loop share each entry's State, which is the only signal of completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.LoginThread
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    internal class UriChecker
    {
        private TimeSpan _timeout;
        private OnCompletion _callback;

        public enum UriState
        {
            Timeout,
            Available
        }

        public class UriData
        {
            public Uri Uri { get; set; }

            public UriState UriState { get; set; }
        }

        public enum CheckerState
        {
            Started,
            Completed,
            Error,
            Timeout,
        }

        public class CheckerData
        {
            public Uri Uri { get; set; }

            public CheckerState State { get; set; }

        }

        private class CheckerDataInternal : CheckerData
        {
            public HttpWebRequest Request { get; set; }
        }

        public delegate void OnCompletion(IEnumerable<UriData> uriDatas);

        private readonly IEnumerable<CheckerDataInternal> _checkers;

        public UriChecker(IEnumerable<Uri> uris, TimeSpan timeout, OnCompletion callback)
        {
            // ToList creates one fixed set of entries, so state set by the request callbacks is
            // seen by the polling loop and by the final mapping.
            _checkers = uris.Select(uri => new CheckerDataInternal
            {
                Uri = uri,
                State = CheckerState.Started
            }).ToList();
            Initialize(timeout, callback);
        }

        public UriChecker(IEnumerable<CheckerData> uris, TimeSpan timeout, OnCompletion callback)
        {
            // Entries passed in with a state other than Started are not probed and keep that
            // state; for example, a Completed entry is reported as Available at once.
            _checkers = uris.Select(checker => new CheckerDataInternal
            {
                Uri = checker.Uri,
                State = checker.State
            }).ToList();
            Initialize(timeout, callback);
        }

        private void Initialize(TimeSpan timeout, OnCompletion callback)
        {
            _timeout = timeout;
            _callback = callback;
            Task.Factory.StartNew(CheckerTask);
        }

        private void CheckerTask()
        {
            StartCheckers(_checkers);
            WaitCheckersToComplete(_checkers);
            CleanCheckers(_checkers);
            PrintCheckers(_checkers);
            // Only Completed maps to Available, while Error and Timeout both report as Timeout.
            // The projection is lazy and is evaluated when the callback enumerates it.
            var results = _checkers.Select(checker => new UriData
            {
                Uri = checker.Uri,
                UriState = checker.State == CheckerState.Completed ? UriState.Available : UriState.Timeout
            });
            _callback(results);
        }

        private void OnGetResponse(IAsyncResult asyncResult)
        {
            var checkerData = (CheckerDataInternal)asyncResult.AsyncState;
            try
            {
                var response = (HttpWebResponse)checkerData.Request.EndGetResponse(asyncResult);

                // For a 504 response the state stays Started, so the entry waits out the timeout
                // and is then marked Timeout.
                if (response.StatusCode != HttpStatusCode.GatewayTimeout)
                {
                    checkerData.State = CheckerState.Completed;
                }

                response.Close();
            }
            catch (Exception)
            {
                // Any exception from ending the request marks the entry Error, which stops the
                // wait for it and is later reported as Timeout.
                checkerData.State = CheckerState.Error;
            }
        }

        private void StartCheckers(IEnumerable<CheckerData> checkers)
        {
            foreach (var checker in checkers)
            {
                if (checker.State == CheckerState.Started)
                {
                    Task.Factory.StartNew(SingleUriChecker, checker);
                }
            }
        }

        private void SingleUriChecker(object obj)
        {
            var checkerData = obj as CheckerDataInternal;

            try
            {
                checkerData.Request = (HttpWebRequest)WebRequest.Create(checkerData.Uri);
                checkerData.Request.Method = "GET";
                // The request runs asynchronously; OnGetResponse receives this entry as its state
                // and records the outcome.
                checkerData.Request.BeginGetResponse(OnGetResponse, checkerData);
            }
            catch (Exception)
            {
                checkerData.State = CheckerState.Error;
            }
        }

        private void WaitCheckersToComplete(IEnumerable<CheckerDataInternal> checkers)
        {
            var startTime = DateTime.UtcNow;
            while (DateTime.UtcNow - startTime < _timeout)
            {
                if (AreCheckersCompleted(checkers))
                    break;
                Thread.Sleep(100);
            }
        }

        private bool AreCheckersCompleted(IEnumerable<CheckerDataInternal> checkerDatas)
        {
            return checkerDatas.All(checkerData => checkerData.State != CheckerState.Started);
        }

        private void CleanCheckers(IEnumerable<CheckerDataInternal> checkers)
        {
            foreach (var checker in checkers)
            {
                if (checker.State == CheckerState.Started)
                {
                    try
                    {
                        // State is set before Abort, so an entry whose Abort throws, for example
                        // because its request was never created, is still marked Timeout.
                        checker.State = CheckerState.Timeout;
                        checker.Request.Abort();
                    }
                    catch (Exception) { }
                }
            }
        }

        private void PrintCheckers(IEnumerable<CheckerDataInternal> checkers)
        {
            var strb = new StringBuilder();
            foreach (var checker in checkers)
            {
                strb.Clear();
                strb.Append(checker.Uri.ToString()).Append(" - ").Append(checker.State.ToString());
                Log.Info("UriChecker", strb.ToString());
            }
        }
    }
}
