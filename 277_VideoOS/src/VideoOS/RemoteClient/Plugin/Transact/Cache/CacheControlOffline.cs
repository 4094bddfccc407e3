/*
 * Serves receipt transaction lines for a Transact view item from exported XML files on disk
 * instead of from a live source. Start builds an OfflineIndexFile, either from a .mti index or
 * around a single data file, marks the cache as running and jumps to the newest data.
 * MoveCacheToTime and MoveCacheToLine fill _cache.DataLines with one offline file's lines, or with
 * several files' lines merged in line-id order, and set _cache.CurrentTransactionLine.
 * UpdateSearchMatchList scans only those loaded lines, and export chunks are read straight from
 * the file that the index picks.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Transact.Communication.OfflineXML;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    /// <summary>
    /// Start must have built _indexFile before export chunks are requested, since those calls
    /// dereference it directly.
    /// </summary>
    public class CacheControlOffline : CacheControlBase
    {
        /// <summary>
        /// Null until Start runs; when DataLocation is not a .mti path it wraps exactly one
        /// OfflineFile.
        /// </summary>
        protected OfflineIndexFile _indexFile;
        /// <summary>
        /// Serialises Start against Stop so a stop cannot interleave with index loading; Start
        /// takes this lock before _cacheLock, and taking both in that same order elsewhere avoids
        /// deadlock.
        /// </summary>
        private readonly object _startStopLock = new object();

        /// <summary>
        /// Search patterns are attached to the cache here, so UpdateSearchMatchList uses this list;
        /// an empty list means no line ever matches.
        /// </summary>
        public CacheControlOffline(IControllerManager controllerManager, TransactContentForm contentForm, TransactViewItem viewItem, List<ReceiptTest.SearchPattern> searchPatterns)
            : base(controllerManager, contentForm, viewItem)
        {
            _cache.SearchPatterns = searchPatterns;
        }

        public override void Start()
        {
            lock (_startStopLock)
            {
                lock (_cacheLock)
                {
                    // A missing cache makes Start a no-op: no state event is raised and
                    // base.Start() is not called.
                    if (_cache == null)
                    {
                        return;
                    }
                    try
                    {
                        // A .mti index may list many data files; any other path is read as one
                        // data file, which OfflineIndexFile marks as manually loaded so time
                        // lookups always return it.
                        if (_viewItem.DataLocation.EndsWith(".mti"))
                        {
                            _indexFile = new OfflineIndexFile(_viewItem.DataLocation);
                        }
                        else
                        {
                            OfflineFile offlineFile = new OfflineFile();
                            offlineFile.Path = _viewItem.DataLocation;
                            _indexFile = new OfflineIndexFile(offlineFile);
                        }
                        _cache.SourceName = _viewItem.SourceName;
                        _cache.SourceState = VideoOS.Transact.Webservice.WSTransactSourceState.Running;

                        // DateTime.MaxValue lies after every line, so the index picks the file
                        // with the latest last-line time and the backward scan stops on that
                        // file's last line, showing the newest data.
                        MoveCacheToTime(DateTime.MaxValue);
                        OnStateChanged(new StateChangedEventArgs(PluginState.Connected));
                    }
                    catch
                    {
                        // Reached when building the index fails, for example on an unreadable
                        // .mti; read errors inside MoveCacheToTime are handled there.
                        OnStateChanged(new StateChangedEventArgs(PluginState.OfflineError));
                    }

                    // Runs whether loading succeeded or not, still inside both locks.
                    base.Start();
                }
            }
        }

        /// <summary>
        /// Takes only _startStopLock, so it waits for a running Start to finish before base.Stop().
        /// </summary>
        public override void Stop()
        {
            lock (_startStopLock)
            {
                base.Stop();
            }
        }

        /// <summary>
        /// Positions the cache at the last line whose time is not after the requested time,
        /// reloading from disk when the time lies outside the loaded span; a non-null current line
        /// marks DataLines as populated. Example: lines at 10:00, 10:05 and 10:10 with time 10:07
        /// give the 10:05 line, and 10:05 itself gives it too.
        /// </summary>
        protected override void MoveCacheToTime(DateTime time)
        {
            // If all data lines are loaded
            if (_cache.CurrentTransactionLine != null && _cache.DataLines[0].TimeStamp <= time && _cache.DataLines[_cache.DataLines.Count - 1].TimeStamp >= time)
            {
                // Find the time-indexed line
                for (int i = _cache.DataLines.Count - 1; i >= 0; i--)
                {
                    if (_cache.DataLines[i].TimeStamp <= time)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[i];
                        return;
                    }
                }
            }
            else
            {
                // Cleared first so a failed load leaves no stale current line and the fallback
                // below can tell whether the scan found anything.
                _cache.CurrentTransactionLine = null;

                //Else load the data-lines into the cache
                try
                {
                    // Replaces the whole cache with the one file the index picks for this time;
                    // unlike MoveCacheToLine it never merges with lines already loaded.
                    _cache.DataLines = _indexFile.GetOfflineFile(time).Read();
                    // Find the time-indexed line
                    for (int i = _cache.DataLines.Count - 1; i >= 0; i--)
                    {
                        if (_cache.DataLines[i].TimeStamp <= time)
                        {
                            _cache.CurrentTransactionLine = _cache.DataLines[i];
                            break;
                        }
                    }
                    // A time earlier than every loaded line falls back to the first line; an empty
                    // file leaves the current line null.
                    if (_cache.CurrentTransactionLine == null && _cache.DataLines.Count > 0)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[0];
                    }
                }
                catch
                {
                    // With the current line already null, clearing the lines leaves the cache
                    // empty, so the next move takes this reload path again.
                    _cache.DataLines.Clear();
                    OnStateChanged(new StateChangedEventArgs(PluginState.OfflineError));
                }
            }
        }

        /// <summary>
        /// Positions the cache on the line with the given id, merging freshly read files into the
        /// loaded lines so earlier lines stay available when stepping across file boundaries. The
        /// fast path applies only when a current line exists and the id falls inside the loaded id
        /// range.
        /// </summary>
        protected override void MoveCacheToLine(int lineId)
        {
            // If all data lines are loaded
            if (_cache.CurrentTransactionLine != null && _cache.DataLines[0].LineId <= lineId && _cache.DataLines[_cache.DataLines.Count - 1].LineId >= lineId)
            {
                // Find the line with the line id
                foreach (var dataLine in _cache.DataLines)
                {
                    // No break, so with duplicate ids the last match wins; an in-range id that is
                    // absent leaves the current line unchanged.
                    if (dataLine.LineId == lineId)
                    {
                        _cache.CurrentTransactionLine = dataLine;
                    }
                }
            }
            else
            {
                _cache.CurrentTransactionLine = null;

                //Else load the data-lines into the cache
                try
                {
                    // Load the lines from the offline file
                    var newLines = _indexFile.GetOfflineFile(lineId).Read();

                    // Merging assumes both lists are sorted by line id and compares only their end
                    // ids. Example: cached ids 100–199 and a new file 200–299 append to give
                    // 100–299; a new file 1–99 is prepended; a file inside 100–199 is dropped; any
                    // partial overlap replaces the cache.
                    if ((newLines.Count > 0) && _cache.DataLines.Count > 0)
                    {
                        if (newLines[0].LineId >= _cache.DataLines[0].LineId &&
                            newLines[newLines.Count - 1].LineId <= _cache.DataLines[_cache.DataLines.Count - 1].LineId)
                        {
                            // Do nothing	
                        }
                        else if (newLines[0].LineId > _cache.DataLines[_cache.DataLines.Count - 1].LineId)
                        {
                            // Append
                            _cache.DataLines = AppendLines(_cache.DataLines, newLines);
                        }
                        else if (newLines[newLines.Count - 1].LineId < _cache.DataLines[0].LineId)
                        {
                            // Prepend
                            _cache.DataLines = AppendLines(newLines, _cache.DataLines);
                        }
                        else
                        {
                            _cache.DataLines = newLines;
                        }
                    }
                    else
                    {
                        _cache.DataLines = newLines;
                    }

                    // Find the line with the line id
                    foreach (var dataLine in _cache.DataLines)
                    {
                        if (dataLine.LineId == lineId)
                        {
                            _cache.CurrentTransactionLine = dataLine;
                        }
                    }
                    if (_cache.CurrentTransactionLine == null && _cache.DataLines.Count > 0)
                    {
                        if (lineId < _cache.DataLines[0].LineId)
                        {
                            _cache.CurrentTransactionLine = _cache.DataLines[0];
                        }
                        else
                        {
                            _cache.CurrentTransactionLine = _cache.DataLines[_cache.DataLines.Count - 1];
                        }
                    }
                }
                catch
                {
                    _cache.DataLines.Clear();
                    OnStateChanged(new StateChangedEventArgs(PluginState.OfflineError));
                }
            }
        }

        /// <summary>
        /// Reads the whole offline file that the index picks for beginTime and passes int.MinValue
        /// where GetExportChunkAfterLineId passes its starting id.
        /// </summary>
        public override List<Transaction> GetExportChunkFromTime(DateTime beginTime, DateTime endTime, int lineChunkSize)
        {
            List<TransactionLine> newLines = _indexFile.GetOfflineFile(beginTime).Read();
            return CreateTransactionListFromLineList(newLines, beginTime, endTime, int.MinValue);
        }

		public override List<Transaction> GetExportChunkAfterLineId(int lineId, DateTime beginTime, DateTime endTime, int lineChunkSize)
		{
		    // lineId + 1 selects the file holding the line right after the last exported one, so a
		    // chunk ending at a file's last line continues into the next file. For example, last
		    // id 299 with files 200–299 and 300–399 reads the second.
		    List<TransactionLine> newLines = _indexFile.GetOfflineFile(lineId + 1).Read();
            return CreateTransactionListFromLineList(newLines, beginTime, endTime, lineId + 1);
		}

		/// <summary>
		/// Rebuilds the match list from all loaded lines, then reports up to ten matches after the
		/// current line; with no loaded lines the list is only cleared and no hits event is raised.
		/// </summary>
		protected override void UpdateSearchMatchList(bool forceRefresh, bool loadDataIfNeeded, bool forward)
        {
            _cache.SearchMatches.Clear();

            if (_cache.DataLines.Count > 0)
            {
                foreach (var line in _cache.DataLines)
                {
                    foreach (var searchPattern in _cache.SearchPatterns)
                    {
                        // The break adds each line at most once even when several patterns match
                        // it.
                        if (searchPattern.Match(line))
                        {
                            _cache.SearchMatches.Add(line);
                            break;
                        }
                    }
                }

                var hits = new List<TransactionLine>();
                foreach (var transactionLine in _cache.SearchMatches)
                {
                    // Only lines after the current one count, in loaded order, so the hits are the
                    // next ten matches forward from the current position.
                    if (transactionLine.LineId > _cache.CurrentTransactionLine.LineId)
                    {
                        hits.Add(transactionLine);
                    }
                    if (hits.Count >= 10)
                    {
                        break;
                    }
                }
                OnSetSearchHits(new SetSearchHitsEventArgs(hits));
            }
        }
    }
}
