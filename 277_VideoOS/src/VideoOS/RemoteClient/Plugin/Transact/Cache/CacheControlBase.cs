/*
 * Keeps a per-view-item cache of transaction lines with a current position, and moves that
 * position when the browse controller, application mode, view item, content form or receipt
 * control raises an event. Start subscribes every handler and positions the cache at the current
 * browse time; Stop removes the same subscriptions. Most handlers take _cacheLock, move through
 * MoveCacheToTime or MoveCacheToLine, refresh matches through UpdateSearchMatchList, push the new
 * line's time back with SetBrowseControllerTime, and then raise CacheUpdatedEvent after the lock
 * is released. Subclasses supply loading through Reload, the three-argument UpdateSearchMatchList
 * and the two export readers, whose base versions are empty or abstract.
 */
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using ReceiptTest;


namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    /// <summary>
    /// Base class for cache controls
    /// </summary>
	public abstract class CacheControlBase
	{
        /// <summary>
        /// The delegate used by StateChangedEventArgs
        /// </summary>
        /// <param name="args">parameters for the event</param>
        public delegate void StateChangedHandler(StateChangedEventArgs args);

        /// <summary>
        /// Event that is raised when StateChanged is called
        /// </summary>
        public event StateChangedHandler StateChangedEvent;

        /// <summary>
        /// The delegate used by CacheUpdatedEventArgs
        /// </summary>
        /// <param name="args">parameters for the event</param>
        public delegate void CacheUpdatedHandler(EventArgs args);

        /// <summary>
        /// Event that is raised when CacheUpdated is called 
        /// </summary> 
        public event CacheUpdatedHandler CacheUpdatedEvent;

        /// <summary>
        /// The delegate used by CacheSetSearchHits
        /// </summary>
        /// <param name="args">parameters for the event</param>
        public delegate void SetSearchHitsHandler(SetSearchHitsEventArgs args);

        /// <summary>
        /// Event that is raised when there are new search hits
        /// </summary>
        public event SetSearchHitsHandler SetSearchHitsEvent;

        /// <summary>
        /// Indicates whether this content has been hidden.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Guards _cache: every handler and DrawCache take it before reading or moving the
        /// position, so a copy is never made while a handler is half-way through a move.
        /// </summary>
        protected object _cacheLock = new object();

        /// <summary>
        /// Shared controller whose browse and application controllers both publish the events this
        /// class follows and receive the times it pushes back.
        /// </summary>
        protected IControllerManager _controllerManager;
        /// <summary>
        /// May be null; Start and Stop skip the content form's search and receipt subscriptions in
        /// that case.
        /// </summary>
        protected TransactContentForm _contentForm;
        /// <summary>
        /// The constructor tolerates null here, but Start, Stop, ChangedViewItemProperty and
        /// SetBrowseControllerTime dereference it directly, so it must be set before Start.
        /// </summary>
        protected TransactViewItem _viewItem;

        /// <summary>
        /// Holds the loaded DataLines in order, the CurrentTransactionLine inside them, search
        /// patterns and matches, the source id and the display settings.
        /// </summary>
        protected DataCache _cache;
        /// <summary>
        /// The current version of the cache that may be used by outside sources
        /// </summary>
        public DataCache DrawCache 
        {
            // Takes the lock so the copy is made from a consistent position and line list rather
            // than one a handler is moving.
            get
            {
                lock (this._cacheLock)
                {
                    return this._cache.Copy();
                }
            }
        }

        /// <summary>
        /// Only stores references and builds an empty cache; no event is subscribed until Start.
        /// </summary>
        public CacheControlBase(IControllerManager controllerManager, TransactContentForm contentForm, TransactViewItem viewItem)
        {
            _controllerManager = controllerManager;
            _contentForm = contentForm;
            _viewItem = viewItem;

            _cache = new DataCache();
            if (_viewItem != null)
            {
                // Display settings are copied once here and kept in step afterwards by
                // ChangedViewItemProperty.
                _cache.ReceiptFont = _viewItem.RecieptFont;
                _cache.LineWidth = _viewItem.LineWidth;
            }
        }

        /// <summary>
        /// The whole transactions of the source from beginTime to endTime, read in chunks of about lineChunkSize lines, for
        /// an export; the server's and the exported files' caches read them each their own way.
        /// </summary>
        public abstract List<Transaction> GetExportChunkFromTime(DateTime beginTime, DateTime endTime, int lineChunkSize);

        /// <summary>
        /// The next chunk of an export's transactions, after the line of the given id.
        /// </summary>
        public abstract List<Transaction> GetExportChunkAfterLineId(int lineId, DateTime beginTime, DateTime endTime, int lineChunkSize);

        /// <summary>
        /// Must be paired with Stop; otherwise the controllers and form keep calling this instance
        /// after it is no longer shown.
        /// </summary>
        public virtual void Start()
        {
            _controllerManager.BrowseController.BrowseTimeChangedEvent += this.BrowseControl_GotoTime;
            _controllerManager.BrowseController.BrowseBeginEvent += new EventHandler(this.BrowseControl_GotoFirstLine);
            _controllerManager.BrowseController.BrowseEndEvent += new EventHandler(this.BrowseControl_GotoLastLine);
            _controllerManager.BrowseController.BrowsePreviousEvent += new EventHandler(this.BrowseControl_GotoPrevious);
            _controllerManager.BrowseController.BrowseNextEvent += new EventHandler(this.BrowseControl_GotoNext);
            _controllerManager.BrowseController.BrowsePreviousSequenceEvent += new EventHandler(this.BrowseControl_GotoPreviousTransaction);
            _controllerManager.BrowseController.BrowseNextSequenceEvent += new EventHandler(this.BrowseControl_GotoNextTransaction);
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventHandler(this.ApplicationModeChanged);                                    
            _viewItem.PropertyChangedEvent += new EventHandler(this.ChangedViewItemProperty);

            if (_contentForm != null)
            {
                _contentForm.GotoPreviousMatchEvent += new EventHandler(this.GotoPreviousMatch);
                _contentForm.GotoNextMatchEvent += new EventHandler(this.GotoNextMatch);
                _contentForm.GotoMatchEvent += new GotoMatchEventHandler(this.GotoMatch);
                _contentForm.RefreshSearchMatchesEvent += new EventHandler(this.RefreshSearchMatches);
                _contentForm.UpdateSearchPatternsEvent += new TransactContentForm.UpdateSearchPatternEventHandler(this.TransactContentForm_UpdateSearchPatterns);
                _contentForm.ReceiptCtrl.GotoLineRelativeEvent += new ReceiptTest.Reciept.GotoLineRelativeHandler(this.Reciept_GotoLineRelative);
            }

            // Line timestamps are compared in UTC throughout, so the local browse time is
            // converted before positioning.
            MoveCacheToTime(_controllerManager.BrowseController.BrowseTime.ToUniversalTime());
            // forceRefresh is set so the match list is rebuilt for the first position, without
            // loading further data.
            this.UpdateSearchMatchList(true, false, false);            
        }

        /// <summary>
        /// Removing a newly built delegate works because delegates compare equal when target and
        /// method match, so each removal here undoes the matching addition in Start.
        /// </summary>
        public virtual void Stop()
        {
            _controllerManager.BrowseController.BrowseTimeChangedEvent -= this.BrowseControl_GotoTime;
            _controllerManager.BrowseController.BrowseBeginEvent -= new EventHandler(this.BrowseControl_GotoFirstLine);
            _controllerManager.BrowseController.BrowseEndEvent -= new EventHandler(this.BrowseControl_GotoLastLine);
            _controllerManager.BrowseController.BrowsePreviousEvent -= new EventHandler(this.BrowseControl_GotoPrevious);
            _controllerManager.BrowseController.BrowseNextEvent -= new EventHandler(this.BrowseControl_GotoNext);
            _controllerManager.BrowseController.BrowsePreviousSequenceEvent -= new EventHandler(this.BrowseControl_GotoPreviousTransaction);
            _controllerManager.BrowseController.BrowseNextSequenceEvent -= new EventHandler(this.BrowseControl_GotoNextTransaction);
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventHandler(this.ApplicationModeChanged);                                    
            _viewItem.PropertyChangedEvent -= new EventHandler(this.ChangedViewItemProperty);

            if (_contentForm != null)
            {
                _contentForm.GotoPreviousMatchEvent -= new EventHandler(this.GotoPreviousMatch);
                _contentForm.GotoNextMatchEvent -= new EventHandler(this.GotoNextMatch);
                _contentForm.GotoMatchEvent -= new GotoMatchEventHandler(this.GotoMatch);
                _contentForm.RefreshSearchMatchesEvent -= new EventHandler(this.RefreshSearchMatches);
                _contentForm.UpdateSearchPatternsEvent -= new TransactContentForm.UpdateSearchPatternEventHandler(this.TransactContentForm_UpdateSearchPatterns);
                _contentForm.ReceiptCtrl.GotoLineRelativeEvent -= new ReceiptTest.Reciept.GotoLineRelativeHandler(this.Reciept_GotoLineRelative);
            }
        }

        /// <summary>
        /// Raises the event only when it has subscribers, since invoking a null delegate would
        /// throw.
        /// </summary>
        public virtual void OnStateChanged(StateChangedEventArgs e)
        {
            if (StateChangedEvent != null)
                StateChangedEvent(e);
        }

        public virtual void OnCacheUpdated(EventArgs e)
        {
            if (CacheUpdatedEvent != null)
                CacheUpdatedEvent(e);
        }

        public virtual void OnSetSearchHits(SetSearchHitsEventArgs e)
        {
            if (SetSearchHitsEvent != null)
                SetSearchHitsEvent(e);
        }

        /// <summary>
        /// Follows the browse time for every view item, not just the selected one, and does not
        /// push a time back to the controller that sent it. Nothing moves when no current line is
        /// set or when the time equals the current line's stamp; CacheUpdatedEvent is raised either
        /// way.
        /// </summary>
        public void BrowseControl_GotoTime(object from, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs args)
        {
            lock (_cacheLock)
            {
                if (_cache.CurrentTransactionLine != null)
                    if (args.Time.ToUniversalTime() != _cache.CurrentTransactionLine.TimeStamp)
                    {
                        MoveCacheToTime(args.Time.ToUniversalTime());
                        UpdateSearchMatchList();
                    }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        /// <summary>
        /// Asks MoveCacheToTime for the earliest possible time and then reports the reached line's
        /// time back to the browse controller.
        /// </summary>
        public void BrowseControl_GotoFirstLine(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    MoveCacheToTime(DateTime.MinValue);
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        /// <summary>
        /// The latest possible time is requested; the base MoveCacheToTime only moves inside the
        /// loaded range, so how far this goes depends on the override in use.
        /// </summary>
        public void BrowseControl_GotoLastLine(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    MoveCacheToTime(DateTime.MaxValue);
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        /// <summary>
        /// Steps exactly one line back; at the first loaded line the position is left as is, but
        /// listeners are still told the cache was updated.
        /// </summary>
        public void BrowseControl_GotoPrevious(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_cache.CurrentTransactionLine != null && _cache.CurrentTransactionLine.Previous != null && _controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    MoveCacheToLine(_cache.CurrentTransactionLine.Previous.LineId);
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void BrowseControl_GotoNext(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_cache.CurrentTransactionLine != null && _cache.CurrentTransactionLine.Next != null && _controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    MoveCacheToLine(_cache.CurrentTransactionLine.Next.LineId);
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void BrowseControl_GotoPreviousTransaction(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_cache.CurrentTransactionLine != null && _controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    bool first = true;
                    while (((_cache.CurrentTransactionLine.LineNumber != 1) || first) && _cache.CurrentTransactionLine.Previous != null)
                    {
                        first = false;
                        while (_cache.CurrentTransactionLine.Previous != null)
                        {
                            // The position is moved directly while walking, then set again by id
                            // so that any MoveCacheToLine override sees the target.
                            _cache.CurrentTransactionLine = _cache.CurrentTransactionLine.Previous;
                            if (_cache.CurrentTransactionLine.LineNumber == 1)
                                break;
                        }
                        MoveCacheToLine(_cache.CurrentTransactionLine.LineId);
                    }
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void BrowseControl_GotoNextTransaction(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // the instance may receive empty messages from the workspace at various times.  This can potentially scew results 
                // so only act if this is the currently selected view item
                if (_cache.CurrentTransactionLine != null && _controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                {
                    bool first = true;
                    while ((_cache.CurrentTransactionLine.LineNumber != 1 || first) && _cache.CurrentTransactionLine.Next != null)
                    {
                        first = false;
                        while (_cache.CurrentTransactionLine.Next != null)
                        {
                            _cache.CurrentTransactionLine = _cache.CurrentTransactionLine.Next;
                            if (_cache.CurrentTransactionLine.LineNumber == 1)
                                break;
                        }
                        MoveCacheToLine(_cache.CurrentTransactionLine.LineId);
                    }
                    UpdateSearchMatchList();
                    SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }
        /// <summary>
        /// Only a switch into live mode moves the cache, to the latest time; other modes change
        /// nothing and raise no CacheUpdatedEvent.
        /// </summary>
        public void ApplicationModeChanged(object from, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventArgs args)
        {
            if (args.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                lock (_cacheLock)
                {
                    MoveCacheToTime(DateTime.MaxValue);
                    // Every instance moves, but only the selected view item drives the browse
                    // controller, so several view items do not compete to set the browse time.
                    if (_controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                        SetBrowseControllerTime();
                }
                this.OnCacheUpdated(new EventArgs());
            }
        }

        /// <summary>
        /// A changed source id means the loaded lines belong to another source, so the subclass
        /// Reload replaces them before the browse time is set from the new position.
        /// </summary>
        public void ChangedViewItemProperty(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                if (_viewItem.SourceId != _cache.SourceId)
                {
                    Reload();
                    if (_controllerManager.ApplicationController.SelectedViewItem == _viewItem)
                        SetBrowseControllerTime();
                }
                // if properties are just changing, such as font, update it without requiring a reload
                _cache.ReceiptFont = _viewItem.RecieptFont;
                // Font and width are copied on every property change, whether or not a reload
                // happened.
                _cache.LineWidth = _viewItem.LineWidth;
            }
            this.OnCacheUpdated(new EventArgs());
        }
        /// <summary>
        /// Refreshes matches with data loading allowed in the backward direction, then scans from
        /// the end for the closest match before the current line. With match ids 10, 25 and 40 and
        /// current id 30, 40 is skipped and the cache moves to 25. If no match lies earlier,
        /// nothing moves.
        /// </summary>
        public void GotoPreviousMatch(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                if (_cache.CurrentTransactionLine != null)
                {
                    UpdateSearchMatchList(false, true, false);
                    // The scan assumes SearchMatches is ordered by rising LineId.
                    for (int i = _cache.SearchMatches.Count - 1; i >= 0; i--)
                    {
                        if (_cache.SearchMatches[i].LineId < _cache.CurrentTransactionLine.LineId)
                        {
                            MoveCacheToLine(_cache.SearchMatches[i].LineId);
                            UpdateSearchMatchList();
                            SetBrowseControllerTime();
                            break;
                        }
                    }
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        /// <summary>
        /// Loads forward if needed and takes the first match after the current line: with match ids
        /// 10, 25 and 40 and current id 30 it moves to 40; with current id 40 nothing moves.
        /// </summary>
        public void GotoNextMatch(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                if (_cache.CurrentTransactionLine != null)
                {
                    UpdateSearchMatchList(false, true, true);
                    for (int i = 0; i < _cache.SearchMatches.Count; i++)
                    {
                        if (_cache.SearchMatches[i].LineId > _cache.CurrentTransactionLine.LineId)
                        {
                            MoveCacheToLine(_cache.SearchMatches[i].LineId);
                            UpdateSearchMatchList();
                            SetBrowseControllerTime();
                            break;
                        }
                    }
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        /// <summary>
        /// The target comes straight from the content form; if its id is not among the loaded lines
        /// MoveCacheToLine leaves the position unchanged, but matches and browse time are still
        /// refreshed.
        /// </summary>
        public void GotoMatch(object from, GotoMatchEventArgs args)
        {
            lock (_cacheLock)
            {
                MoveCacheToLine(args.Line.LineId);
                UpdateSearchMatchList();
                SetBrowseControllerTime();
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void RefreshSearchMatches(object from, EventArgs args)
        {
            lock (_cacheLock)
            {
                // Forces a rebuild of the match list without moving the position.
                UpdateSearchMatchList(true, false, false);
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void Reciept_GotoLineRelative(object from, ReceiptTest.GotoLineRelativeEventArgs args)
        {
            lock (_cacheLock)
            {
                if (_cache.CurrentTransactionLine != null)
                {
                    TransactionLine line = _cache.CurrentTransactionLine;
                    // Steps Pos lines forward, or back when negative, stopping at either end of
                    // the loaded chain: Pos -3 from the second line takes one step to the first
                    // and then stays. Pos 0 takes the else branch without stepping, which
                    // re-applies the current line.
                    if (args.Pos > 0)
                    {
                        for (int i = 0; i < args.Pos; i++)
                        {
                            if (line.Next != null)
                                line = line.Next;
                        }
                    }
                    else
                    {
                        for (int i = 0; i > args.Pos; i--)
                        {
                            if (line.Previous != null)
                                line = line.Previous;
                        }
                    }
                    MoveCacheToLine(line.LineId);
                    UpdateSearchMatchList();
                    this.SetBrowseControllerTime();
                }
            }
            this.OnCacheUpdated(new EventArgs());
        }

        public void TransactContentForm_UpdateSearchPatterns(object from, SearchPatternEventArgs args)
        {
            lock (_cacheLock)
            {
                // The patterns are copied into a new list so later changes to the form's list do
                // not reach the cache.
                _cache.SearchPatterns = new List<SearchPattern>(args._patterns);
                // Old hits no longer match the new patterns, so they are dropped; nothing is
                // recomputed or announced here.
                _cache.SearchMatches.Clear();
            }
        }

        /// <summary>
        /// Empty in the base; subclasses load the source named by the view item, which
        /// ChangedViewItemProperty calls when the source id changes.
        /// </summary>
        protected virtual void Reload()
        {
        }

        protected virtual void SetBrowseControllerTime()
        {
            // Ids are compared rather than references, and nothing happens without a current line
            // or a selected view item.
            if (_cache.CurrentTransactionLine != null && _controllerManager.ApplicationController.SelectedViewItem != null && _viewItem.Id == _controllerManager.ApplicationController.SelectedViewItem.Id)
            {
                // Browse time
                DateTime currentTime = _cache.CurrentTransactionLine.TimeStamp.ToLocalTime();
                // Neighbour times are converted to local time like the current one; at either end
                // of the chain DateTime.MinValue or DateTime.MaxValue stands in for the missing
                // neighbour.
                DateTime beforeTime = _cache.CurrentTransactionLine.Previous == null ? DateTime.MinValue : _cache.CurrentTransactionLine.Previous.TimeStamp.ToLocalTime();
                DateTime afterTime = _cache.CurrentTransactionLine.Next == null ? DateTime.MaxValue : _cache.CurrentTransactionLine.Next.TimeStamp.ToLocalTime();

                // A hidden view does not move the shared browse time, and while playback runs the
                // browse time is not overridden; the image time for this view item is set in every
                // case.
                if (!Hidden)
                {
                    if (_controllerManager.BrowseController.PlaybackMode == VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop)
                        _controllerManager.BrowseController.SetBrowseTime(currentTime, false);
                }
                _controllerManager.BrowseController.SetBrowseImageTime(_viewItem.Id, beforeTime, currentTime, afterTime);
            }
        }

        /// <summary>
        /// Turns lines into their parent transactions within the inclusive time window and from
        /// beginLineId on. A transaction is added once for consecutive lines: lines (T1 L1), (T1
        /// L2), (T2 L1), all inside the window, give [T1, T2]. Lines filtered out do not reset the
        /// last id, so a transaction whose first line is before beginTime is still added by a later
        /// line inside the window.
        /// </summary>
        protected List<Transaction> CreateTransactionListFromLineList(List<TransactionLine> lines, DateTime beginTime, DateTime endTime, int beginLineId)
        {
            List<Transaction> transactions = new List<Transaction>();
            // int.MinValue marks that no transaction has been added yet.
            int lastTransaction = int.MinValue;
            foreach (TransactionLine line in lines)
            {
                int currentTransactionId = line.Parent.TransactionId;
                if (currentTransactionId != lastTransaction && line.TimeStamp >= beginTime && line.TimeStamp <= endTime && line.LineId >= beginLineId)
                {
                    transactions.Add(line.Parent);
                    lastTransaction = currentTransactionId;
                }
            }
            return transactions;
        }

        /// <summary>
        /// Moves only when a current line exists and the time falls inside the loaded range, then
        /// picks the last line stamped at or before it. With stamps 10:00, 10:05, 10:05, 10:10 and
        /// time 10:07, the scan from the end stops at the second 10:05 line. Times outside the
        /// range leave the position unchanged.
        /// </summary>
        protected virtual void MoveCacheToTime(DateTime time)
        {
            if (_cache.CurrentTransactionLine != null && _cache.DataLines[0].TimeStamp <= time && _cache.DataLines[_cache.DataLines.Count - 1].TimeStamp >= time)
            {
                for (int i = _cache.DataLines.Count - 1; i >= 0; i--)
                {
                    if (_cache.DataLines[i].TimeStamp <= time)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[i];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan over the loaded lines without breaking, so with duplicate ids the last one
        /// wins; an id not loaded leaves the position as is.
        /// </summary>
        protected virtual void MoveCacheToLine(int lineId)
        {
            foreach (TransactionLine line in _cache.DataLines)
            {
                if (line.LineId == lineId)
                {
                    _cache.CurrentTransactionLine = line;
                }
            }
        }

        /// <summary>
        /// The plain refresh used after each move: no forced rebuild and no extra loading.
        /// </summary>
        protected virtual void UpdateSearchMatchList()
        {
            UpdateSearchMatchList(false, false, false);
        }

        /// <summary>
        /// Empty in the base; subclasses rebuild SearchMatches, where forceRefresh asks for a
        /// rebuild, loadDataIfNeeded allows reading beyond the loaded lines and forward gives the
        /// direction to read.
        /// </summary>
        protected virtual void UpdateSearchMatchList(bool forceRefresh, bool loadDataIfNeeded, bool forward)
        {
        }

        /// <summary>
        /// Returns a new list holding both inputs in order and, when both are non-empty, links the
        /// seam in both directions at the line level and at the parent transaction level. The input
        /// lists are not changed, but their boundary lines and transactions are.
        /// </summary>
        protected List<TransactionLine> AppendLines(List<TransactionLine> first, List<TransactionLine> last)
        {
            List<TransactionLine> list = new List<TransactionLine>();

            if (first.Count > 0 && last.Count > 0)
            {
                first[first.Count - 1].Next = last[0];
                last[0].Previous = first[first.Count - 1];
                first[first.Count - 1].Parent.Next = last[0].Parent;
                last[0].Parent.Previous = first[first.Count - 1].Parent;
            }
            list.AddRange(first);
            list.AddRange(last);
            return list;
        }

    }

    /// <summary>
	/// Passed as parameter to StateChanged
	/// </summary>
	public class StateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Set only by the constructor, which is internal, so only this assembly creates these
		/// arguments.
		/// </summary>
		internal PluginState State { get; private set; }

		internal StateChangedEventArgs(PluginState state)
		{
			State = state;
		}
	}

	/// <summary>
	/// Passed as parameter to SetSearchHits
	/// </summary>
	public class SetSearchHitsEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the list passed in, not a copy, so later changes to that list are seen by
		/// handlers.
		/// </summary>
		internal List<TransactionLine> Hits { get; private set; }

		internal SetSearchHitsEventArgs(List<TransactionLine> hits)
		{
			Hits = hits;
		}
	}

}
