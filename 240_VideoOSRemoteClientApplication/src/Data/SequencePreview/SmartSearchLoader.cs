/*
 * Runs server-side smart searches for a view item and returns the hits as sequence entries. Each
 * query needs a SmartSearchLoaderFilter carrying a controller manager and a view item; otherwise
 * it returns an empty array. The private search routine reads the region grid for the view item
 * and starts a server search toward the filter's MaxTime or MinTime. It then polls status and
 * collects results until it has enough, the search ends or fails, or it is cancelled. Failures are
 * logged and give an empty array. timeLimit only picks the direction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class SmartSearchLoader : ISequenceLoader
    {
        ILog _clientLogger = LogManager.GetLogger("ClientLogger");

        /// <summary>
        /// Set by CancelSearch and read by the polling loop; nothing in this class clears it, so
        /// once set, every later search on this instance returns no entries.
        /// </summary>
        private volatile bool _cancelSearch;
        public void CancelSearch()
        {
            _cancelSearch = true;
        }

        /// <summary>
        /// Searches backward from centerTime for up to countLimit hits. Backward results are
        /// reversed, so the second search continues from the trigger time of the first hit that
        /// backward search found. It runs in the direction timeLimit's sign picks. If nothing is
        /// found backward, only a search from centerTime is made.
        /// </summary>
        public ISequenceEntry[] SequencesGetAroundTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime centerTime, TimeSpan timeLimit, int countLimit)
        {
            SmartSearchLoaderFilter smartFilter = filter as SmartSearchLoaderFilter;
            if (smartFilter != null && smartFilter.ControllerManager != null && smartFilter.ViewItem != null)
            {
                ISequenceEntry[] beforeEntries =
                    RunSmartSearch(endPointId, smartFilter, centerTime, countLimit, /*searchForward*/ false);

                ISequenceEntry[] afterEntries;
                if (beforeEntries.Length > 0)
                {
                    afterEntries = SequencesGetFromSequence(endPointId, smartFilter, beforeEntries.Last(), timeLimit, countLimit);
                    if (afterEntries.Length == 0)
                    {
                        return beforeEntries;
                    }
                }
                else
                {
                    return SequencesGetFromTime(endPointId, smartFilter, centerTime, timeLimit, countLimit);
                }

                ISequenceEntry[] entries = new ISequenceEntry[beforeEntries.Length + afterEntries.Length];
                beforeEntries.CopyTo(entries, 0);
                afterEntries.CopyTo(entries, beforeEntries.Length);
                return entries;
            }
            return new ISequenceEntry[]{};
        }

        public ISequenceEntry[] SequencesGetFromSequence(Guid endPointId, ISequenceLoaderFilter filter, ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit)
        {
            if (fromEntry != null)
            {
                // Only a strictly positive limit searches forward; the size of the limit is
                // otherwise ignored.
                bool searchForward = timeLimit.Ticks > 0;

                // A filter of another type becomes null through as, and RunSmartSearch then
                // returns an empty array.
                return RunSmartSearch(endPointId, filter as SmartSearchLoaderFilter, fromEntry.TimeTrigged, countLimit, searchForward);
            }
            return new ISequenceEntry[] { };
        }

        public ISequenceEntry[] SequencesGetFromTime(Guid endPointId, ISequenceLoaderFilter filter, DateTime time, TimeSpan timeLimit, int countLimit)
        {
            bool searchForward = timeLimit.Ticks > 0;

            return RunSmartSearch(endPointId, filter as SmartSearchLoaderFilter, time, countLimit, searchForward);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Errors must be caught.")]
        private ISequenceEntry[] RunSmartSearch(Guid deviceId, SmartSearchLoaderFilter smartFilter, DateTime centerTime, int countLimit, bool searchForward)
        {
            if (smartFilter != null && smartFilter.ControllerManager != null && smartFilter.ViewItem != null)
            {
                VideoOS.Shared.ServerAPI.BusinessData.Size searchImageSize = new VideoOS.Shared.ServerAPI.BusinessData.Size { Height = 0, Width = 0 }; // Setting resolution to zero will make the server use the source resolution.
                System.Drawing.Size roiGridSize;
                string roiGridStr;
                smartFilter.ControllerManager.SmartSearchController.GetCurrentSmartSearchGrid(smartFilter.ViewItem, out roiGridSize, out roiGridStr);
                // Gives up before starting a search when the grid has a non-positive dimension,
                // when its string length differs from width times height (a 4 by 3 grid needs 12
                // characters), or when no character is '0'.
                if (roiGridSize.Width <= 0 || roiGridSize.Height <= 0 || roiGridSize.Width * roiGridSize.Height != roiGridStr.Length || roiGridStr.IndexOf('0') == -1)
                {
                    return new ISequenceEntry[] { };
                }

                // The mask sent to the server is the grid as read: its width, height and character
                // string.
                VideoOS.Shared.ServerAPI.BusinessData.ImageMask imageMask = new VideoOS.Shared.ServerAPI.BusinessData.ImageMask();
                imageMask.Size = new VideoOS.Shared.ServerAPI.BusinessData.Size();
                imageMask.Size.Width = roiGridSize.Width;
                imageMask.Size.Height = roiGridSize.Height;
                imageMask.Mask = roiGridStr;


                // The search runs from centerTime toward this bound, so the filter window, not
                // timeLimit, limits how far it goes.
                DateTime beyondTime = searchForward ? smartFilter.MaxTime : smartFilter.MinTime;

                if (!_cancelSearch)
                {
                    try
                    {
                        Guid searchId = smartFilter.ControllerManager.ServerCommandController.SmartSearchStart(deviceId, centerTime, beyondTime, smartFilter.MotionLevel,
                                                                                                               TimeSpan.FromMilliseconds(0), imageMask, searchForward, searchImageSize,
                                                                                                               false);
                        // An empty id means no search was started, so nothing is polled.
                        if (searchId == Guid.Empty)
                        {
                            _clientLogger.LogError("SE: Smart Search was unable to start. This was the deviceId: " + deviceId);
                            return new ISequenceEntry[] { };
                        }
                        bool hasFailed = false;
                        List<VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult> resultList = new List<VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult>();
                        ServerCommandController serverCommandController = smartFilter.ControllerManager.ServerCommandController;
                        bool partlyReady = true;
                        // Once the count reaches countLimit - 1, later fetches pass partlyReady as
                        // false. With countLimit 5, fetches one to four pass true and the fifth
                        // passes false. The check also runs on passes that add nothing, so with
                        // countLimit 1 it turns false at the first pass without a result.
                        int partlyReadyCountMax = countLimit - 1;
                        // With countLimit zero or less the loop never runs and the method returns
                        // an empty array.
                        while (resultList.Count < countLimit)
                        {
                            VideoOS.Shared.ServerAPI.Interface.ISmartSearchStatus smartSearchStatus = serverCommandController.SmartSearchGetStatus(deviceId, searchId, false);
                            // A null status, or a status not handled below, leads to another poll
                            // after the short sleep.
                            if (smartSearchStatus != null)
                            {
                                switch (smartSearchStatus.Status)
                                {
                                    // Cancelled, end time reached and unspecified error all end
                                    // polling, but any results already collected are still
                                    // returned.
                                    case VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType.SearchCancelled:
                                        hasFailed = true;
                                        break;
                                    case VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType.SearchEndTimeReached:
                                        hasFailed = true;
                                        break;
                                    case VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType.SearchResultReady:
                                        // Each ready status fetches exactly one result, which may
                                        // be null; WrapResults drops nulls, though they still
                                        // count toward countLimit.
                                        resultList.Add(serverCommandController.SmartSearchGetResult(deviceId, searchId, partlyReady, true));
                                        break;
                                    case VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType.UnspecifiedError:
                                        _clientLogger.LogError("SE: An UnspecifiedError happened during Smart Search.");
                                        hasFailed = true;
                                        break;
                                }
                            }

                            if (hasFailed)
                            {
                                break;
                            }

                            if (_cancelSearch)
                            {
                                // Asks the server to stop the search before leaving the loop;
                                // results gathered so far are kept.
                                serverCommandController.SmartSearchCancel(deviceId, searchId);
                                break;
                            }

                            if (resultList.Count == partlyReadyCountMax)
                                partlyReady = false;

                            // Short pause between polls; the calling thread stays blocked for the
                            // whole search.
                            Thread.Sleep(5);
                        }

                        if (resultList.Count > 0)
                        {
                            if (!searchForward)
                            {
                                // Reversing puts the first hit found last, which is the entry
                                // SequencesGetAroundTime continues from.
                                resultList.Reverse();
                            }
                            return WrapResults(resultList, deviceId);
                        }
                    }
                    catch (Exception e)
                    {
                        // A CommandAPIException wrapping a WebException is logged as a connection
                        // failure, and any other exception is logged with its message; both return
                        // an empty array.
                        if (e is CommandAPIException && e.InnerException is WebException)
                        {
                            _clientLogger.LogError("SE: Connection failed while doing a Smart Search.");
                            return new ISequenceEntry[] { };
                        }
                        _clientLogger.LogError("SE: An unknown error occured durring Smart Search. This is the exception message: " + e.Message);
                        return new ISequenceEntry[] { };
                    }
                }
            }
            // Reached when the filter is incomplete, when the search was cancelled before
            // starting, or when polling ended with no results.
            return new ISequenceEntry[] { };
        }

        private static ISequenceEntry[] WrapResults(List<VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult> results, Guid deviceId)
        {
            // Null results are skipped, so the array can be shorter than the list.
            if (results != null && results.Count > 0)
            {
                List<ISequenceEntry> entryList = new List<ISequenceEntry>();

                foreach (VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult result in results)
                {
                    if (result != null)
                    {
                        SmartSearchEntry smartSearchEntry = new SmartSearchEntry(result, deviceId);
                        DateTime timeUtc = result.ImageTime.ToUniversalTime();
                        // The image time in UTC serves as begin, trigger and end.
                        VideoOS.UI.Common.Data.SequenceRetriever.SequenceEntry sequenceEntry = new VideoOS.UI.Common.Data.SequenceRetriever.SequenceEntry(deviceId, timeUtc, timeUtc, timeUtc, smartSearchEntry); //No other time available
                        entryList.Add(sequenceEntry);
                    }
                }

                return entryList.ToArray();
            }
            return new ISequenceEntry[] { };
        }
    }
}
