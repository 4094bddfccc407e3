/*
 * Tracks tile server request failures, both overall and per zoom level. Past set thresholds it
 * marks the server as not responding or a zoom level as quarantined, then polls in the background
 * until a test request succeeds. Callers report every outcome through RequestFailed or
 * RequestSucceeded and query IsTileServerResponding and IsZoomLevelResponding. Close cancels all
 * running polls. The counters and flags share one lock, and the list of poll cancellation sources
 * has its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    internal class TileServerReponseHelper
    {
        private ITileServerRequestMaker _requestMaker;
        /// <summary>
        /// Failure counts are held per zoom level, pre-filled with 0 for levels 0 to
        /// ExpectedNumberOfZoomLevels - 1. A level's entry is removed on its first success or when
        /// it is quarantined, and failures are no longer counted for it after that.
        /// </summary>
        private Dictionary<int, int> _zoomLevelsYetToRepond;
        private List<CancellationTokenSource> _cancellationTokens = new List<CancellationTokenSource>();
        private List<int> _zoomLevelsInQuarentine = new List<int>();
        private bool _isTileServerResponding = true;
        private object _tileServerResponseCheckLock = new object();
        private object _tokenLock = new object();

        private const int NumberOfFailsBeforeZoomLevelIsQuarantined = 4;
        private const int NumberOfFailsBeforeTileServerIsQuarantined = 5;
        private int _numberOfTileServerFails = 0;

        internal bool IsTileServerResponding => _isTileServerResponding;

        internal TileServerReponseHelper(ITileServerRequestMaker requestMaker)
        {
            _zoomLevelsYetToRepond = new Dictionary<int, int>();
            _requestMaker = requestMaker;
            for (int i = 0; i < _requestMaker.ExpectedNumberOfZoomLevels; i++)
            {
                _zoomLevelsYetToRepond.Add(i, 0);
            }
        }

        internal bool IsZoomLevelResponding(int zoomLevel)
        {
            // Any level not on the quarantine list counts as responding, including levels outside
            // the expected range.
            return !_zoomLevelsInQuarentine.Contains(zoomLevel);
        }

        internal void RequestFailed(int zoomLevel)
        {
            lock (_tileServerResponseCheckLock)
            {
                _numberOfTileServerFails++;
                // The test is strictly greater than 5, so the sixth failure in a row trips it. The
                // counter resets on any success. The check on _isTileServerResponding starts only
                // one server-wide poll per outage.
                if (_numberOfTileServerFails > NumberOfFailsBeforeTileServerIsQuarantined)
                {
                    if (_isTileServerResponding)
                    {
                        _isTileServerResponding = false;
                        StartTestTileServerIsResponding();
                    }
                }
                if (_zoomLevelsYetToRepond.ContainsKey(zoomLevel))
                {
                    _zoomLevelsYetToRepond[zoomLevel] += 1;
                    // The fourth counted failure for a level quarantines it. For example, level 3
                    // failing four times is moved from the count table to the quarantine list, and
                    // a poll for level 3 starts.
                    if (_zoomLevelsYetToRepond[zoomLevel] >= NumberOfFailsBeforeZoomLevelIsQuarantined)
                    {
                        _zoomLevelsYetToRepond.Remove(zoomLevel);
                        _zoomLevelsInQuarentine.Add(zoomLevel);
                        StartTestTileServerIsResponding(zoomLevel);
                    }
                }
            }

        }
        internal void RequestSucceeded(int zoomLevel)
        {
            lock (_tileServerResponseCheckLock)
            {
                // A success on any level resets the server-wide counter and flag. It also lifts
                // the quarantine for that level.
                _numberOfTileServerFails = 0;
                _isTileServerResponding = true;
                if (_zoomLevelsYetToRepond.ContainsKey(zoomLevel))
                {
                    _zoomLevelsYetToRepond.Remove(zoomLevel);
                }
                if (_zoomLevelsInQuarentine.Contains(zoomLevel))
                {
                    _zoomLevelsInQuarentine.Remove(zoomLevel);
                }
            }
        }

        /// <summary>
        /// The server-wide poll uses the default zoom level 1. Its success therefore also clears
        /// level 1's entries.
        /// </summary>
        private void StartTestTileServerIsResponding(int zoomLevel = 1)
        {
            var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;
            AddCancellationToken(tokenSource);
            // Each pass checks the token, requests tile (zoomLevel, 0, 0), and waits 5 seconds
            // after a failure. The delay is not tied to the token, so a cancellation is seen only
            // at the start of the next pass. On success the poll reports RequestSucceeded, which
            // lifts the quarantine, and then removes its own token source.
            var task = Task.Run(async () =>
            {
                while (true)
                {
                    if (token.IsCancellationRequested) return;
                    var uri = new Uri(_requestMaker.GetUri(zoomLevel, 0, 0));
                    if ((await TestIfOsmResponding(uri)))
                    {
                        RequestSucceeded(zoomLevel);
                        RemoveCancellationToken(token);
                        return;
                    }

                    await Task.Delay(5000);
                }
            }, token);
        }

        /// <summary>
        /// Opening the response stream counts as responding. Any exception, including a bad URI or
        /// an HTTP error status, yields false.
        /// </summary>
        private async Task<bool> TestIfOsmResponding(Uri uri)
        {
            try
            {
                using (var client = new WebClient())
                using (await client.OpenReadTaskAsync(uri))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        private void AddCancellationToken(CancellationTokenSource tokenSource)
        {
            lock (_tokenLock)
            {
                _cancellationTokens.Add(tokenSource);
            }
        }

        private void RemoveCancellationToken(CancellationToken token)
        {
            lock (_tokenLock)
            {
                // Finds the source whose token matches, cancels it and drops it from the list.
                var targetToken = _cancellationTokens.First(source => source.Token == token);
                targetToken.Cancel();
                _cancellationTokens.Remove(targetToken);
            }
        }
        private void ClearAndCancelAllTokens()
        {
            lock (_tokenLock)
            {
                foreach (var token in _cancellationTokens)
                {
                    token.Cancel();
                }
                _cancellationTokens.Clear();
            }
        }

        /// <summary>
        /// Cancels every running poll. Failure counts, the quarantine list and the responding flag
        /// are left unchanged.
        /// </summary>
        internal void Close()
        {
            ClearAndCancelAllTokens();
        }

    }
}
