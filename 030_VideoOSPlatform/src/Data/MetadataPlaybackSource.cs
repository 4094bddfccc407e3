using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Metadata;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Provides access to the generalized metadata playback functionality.
    /// </summary>
    public class MetadataPlaybackSource
    {
        private Item _item;
        private object _sessionId;
#pragma warning disable 169
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private DateTime _lastReceived;
#pragma warning restore 169
        private LoginSettings _loginSettings;
        /// <summary>
        /// Holds the block fetched last. Every navigation call either answers from it, replaces it
        /// or clears it, so the cache cursor tracks the caller's place in that block.
        /// </summary>
        private readonly MetadataCache _metadataCache;

        /// <summary>
        /// Guards the session, the cache and the server calls. Monitor locks are reentrant, so Init
        /// can call Close and Get(DateTime) can call the list overload while holding it.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Registration for configuration change messages, kept so Close can unregister it.
        /// </summary>
        private object _regObj1;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="item">The metadata device to retrieve images from</param>
        public MetadataPlaybackSource(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // Only Metadata items are accepted.
            if (item.FQID.Kind != Kind.Metadata)
                throw new ArgumentException("Only Metadata Items are supported by RawDataSource");
            _item = item;
            _lastReceived = DateTime.Now;
            _metadataCache = new MetadataCache();
        }

        /// <summary>
        /// Initialize functions for <see cref="MetadataPlaybackSource"/>, call before starting use.
        /// </summary>
        public void Init()
        {
            lock (_syncObject)
            {
                // Init can be called again, and the old session is closed first. Close also drops
                // the message registration, which is why it is registered again below.
                if (_sessionId != null)
                    Close();

                // A null session means the connection was refused. No handler has been subscribed
                // yet at that point, so the exception leaves none attached.
                _sessionId = InternalCommandService.Instance.ImageExporterConnect(Item.FQID,"METADATA", false);
                if (_sessionId == null)
                {
                    throw new NotAuthorizedDRARIVELException("Unable to connect to requested metadata device:" + Item.Name);
                }
                _loginSettings = LoginSettingsCache.GetLoginSettings(Item.FQID);
                // Subscribed only once a session exists, so Close's early return on a null session
                // never leaves this handler attached.
                if (_loginSettings != null)
                    _loginSettings.TokenChangedEvent += TokenChangedEvent;
                if (_regObj1 == null)
                    _regObj1 = EnvironmentManager.Instance.RegisterReceiver(SystemConfigChangedEvent, new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));

            }
        }

        /// <summary>
        /// Close functions for <see cref="MetadataPlaybackSource"/>, call when done using.
        /// </summary>
        public void Close()
        {
            lock (_syncObject)
            {
                // Runs before the session check, so the message registration is dropped even when
                // no session is open.
                if (_regObj1 != null)
                    EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
                _regObj1 = null;
                if (_sessionId == null) return;
                InternalCommandService.Instance.ImageExporterDisconnect(_sessionId);
                _sessionId = null;
                if (_loginSettings != null)
                    _loginSettings.TokenChangedEvent -= TokenChangedEvent;
            }
        }

        /// <summary>
        /// The unique network access identifier for the underlying TCP/IP connection for this context of the SDK.
        /// Multiple instances of the SDK in the same application all have the same sessionId.
        /// </summary>
        public object SessionId { get { return _sessionId; } }

        /// <summary>
        /// The metadata device that this new context accesses.
        /// </summary>
        public Item Item { get { return _item; } }

        /// <summary>
        /// Get data for the timestamp, or the first entry after if there is no entry at specified timestamp.
        /// </summary>
        /// <param name="timestamp">Desired time. The timestamp should be in UTC time.</param>
        /// <returns>Data for timestamp or <c>null</c> if no data is found.</returns>
        public MetadataPlaybackData Get(DateTime timestamp)
        {
            // Checked outside the lock. Throws if Init was never called or Close has run since.
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:Get() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check cache first
                var cachedEntry = _metadataCache.GetAtOrBefore(timestamp);
                if (cachedEntry != null)
                    return cachedEntry;

                //Get block of data after the time.
                var dataList = Get(timestamp, TimeSpan.FromDays(1), 1);
                if (dataList == null || !dataList.Any())
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(dataList);

                //Check cache first
                var cachedEntry2 = _metadataCache.GetAtOrBefore(timestamp);
                if (cachedEntry2 != null)
                    return cachedEntry2;

                //If no data is found, return first entry
                var result = _metadataCache.FirstEntry;
                if (result != null)
                    _lastReceived = result.DateTime;
                return result;
            }
        }

        /// <summary>
        /// Get data after the timestamp, including the entry at the timestamp if found.
        /// Note: This method ignores the cache.
        /// </summary>
        /// <param name="timestamp">Desired time. The timestamp should be in UTC time.</param>
        /// <param name="maxTimeAfter">The max. number of time to return data for, compared to the timestamp.</param>
        /// <param name="maxCountAfter">The max. number of data entries to return.</param>
        /// <returns>List of data. If no data is found, it will be an empty list.</returns>
        public List<MetadataPlaybackData> Get(DateTime timestamp, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            var done = false;
            var result = new List<MetadataPlaybackData>();

            lock (_syncObject)
            {
                // The cache is cleared even though this method never fills it. Get(DateTime)
                // refills it from the result.
                _metadataCache.Clear();
            }
            var nextTimestampToFetch = timestamp;
            while (!done)
            {
                // The lock is taken per fetch, so other calls can run between the fetches of one
                // loop.
                lock (_syncObject)
                {
                    var rawdata2 = InternalCommandService.Instance.ImageExporterRawGetAt(_sessionId, Item.FQID,
                                                                      nextTimestampToFetch, false);
                    if (rawdata2 != null && rawdata2.List.Count > 0)
                    {
                        result.AddRange(rawdata2.List.Select(ConvertToMetadataPlaybackContent));
                        var itemCount = rawdata2.List.Count -1;
                        _lastReceived = rawdata2.List[itemCount].DateTime;
                        // Moving one millisecond past the last entry keeps the next fetch from
                        // returning that entry again. For example, a block ending at 12:00:00.500
                        // continues from 12:00:00.501.
                        nextTimestampToFetch = rawdata2.List[itemCount].DateTime +
                                                             TimeSpan.FromMilliseconds(1); //fetch 1 millisecond later
                    }
                    else
                    {
                        done = true; //No more data, stop fetching
                    }
                    // Checked after a whole block is appended, so the result can exceed
                    // maxCountAfter. The time limit compares the next fetch point with the start.
                    // With one day, fetching stops once that point is more than a day past
                    // timestamp. A maxCountAfter of 0 or less stops after the first block.
                    if (result.Count >= maxCountAfter || nextTimestampToFetch - timestamp > maxTimeAfter)
                        done = true; //We have all we want, stop fetching
                }
            }
            return result;
        }

        /// <summary>
        /// Get data nearest to the specified timestamp. Do not include any more data, so all items in the result will be of same age.
        /// If timestamp outside cache, result will be <c>null</c>.
        /// </summary>
        /// <param name="timestamp">Desired time.</param>
        /// <returns>Data nearest to the <paramref name="timestamp"/>. If timestamp is outside the cache range, <c>null</c> is returned.
        /// The returned item may be after(less than) the timestamp if data at timestamp was not present.</returns>
        public MetadataPlaybackData GetNearest(DateTime timestamp)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetNearest() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check cache first
                var cachedEntry = _metadataCache.GetNearest(timestamp);
                if (cachedEntry != null)
                    return cachedEntry;

                //Get block of data nearest the timestamp.
                var dataList = InternalCommandService.Instance.ImageExporterRawGetNearest(_sessionId, Item.FQID, timestamp, false);
                // A null block clears the cache. Otherwise the returned block replaces it, even
                // when it is empty.
                if (dataList == null || dataList.List == null)
                {
                    _metadataCache.Clear();
                    return null;
                }
                _metadataCache.SetCacheContents(dataList.List.Select(input => ConvertToMetadataPlaybackContent(input)));
                if (!dataList.List.Any())
                    return null;

                //Check if time before first in block, then use the first in block  
                if (timestamp <= _metadataCache.FirstEntry.DateTime)
                    return _metadataCache.FirstEntry;

                //Check if time after last in block, then use the last in block  
                if (timestamp >= _metadataCache.LastEntry.DateTime)
                    return _metadataCache.LastEntry;

                //Now cache contains the nearest data block, get the nearest item
                return _metadataCache.GetNearest(timestamp);
            }
        }

        /// <summary>
        /// Get data nearest to the specified timestamp, or earlier/before if there is no entry at specified timestamp.
        /// If timestamp outside cache, result will be <c>null</c>.
        /// </summary>
        /// <param name="timestamp">Desired time.</param>
        /// <returns>Data for timestamp or <c>null</c> if no data is found.</returns>
        public MetadataPlaybackData GetAtOrBefore(DateTime timestamp)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetAtOrBefore() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check cache first
                var cachedEntry = _metadataCache.GetAtOrBefore(timestamp);
                if (cachedEntry != null)
                    return cachedEntry;

                //Get block of data at or before the timestamp.
                var dataList = InternalCommandService.Instance.ImageExporterRawGetAtOrBefore(_sessionId, Item.FQID, timestamp, false);
                if (dataList == null || dataList.List == null)
                {
                    _metadataCache.Clear();
                    return null;
                }
                _metadataCache.SetCacheContents(dataList.List.Select(input => ConvertToMetadataPlaybackContent(input)));
                if (!dataList.List.Any())
                    return null;

                //Check if time after last in block, then use the last in block  
                if (timestamp >= _metadataCache.LastEntry.DateTime)
                    return _metadataCache.LastEntry;

                //Now cache contains the nearest data block, get the nearest item
                return _metadataCache.GetAtOrBefore(timestamp);
            }
        }

        /// <summary>
        /// Defining the actual live or playback position in time.
        /// </summary>
        /// <param name="timestamp">time in local play back time, or 'not defined' if live.</param>
        /// <param name="playbackPlayModeData"></param>
        /// <returns></returns>
        public bool GoToWithResult(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GoToWithResult() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // The server position changes, so the cached block and cursor no longer match it.
                // The cache is cleared whatever the result.
                var result = InternalCommandService.Instance.ImageExporterGoTo2(_sessionId, timestamp, playbackPlayModeData);
                _metadataCache.Clear();

                return result;
            }
        }


        /// <summary>
        /// Defining the actual live or playback position in time.
        /// </summary>
        /// <param name="timestamp">time in local play back time or <code>DataTime.MinValue</code> if live.</param>
        /// <param name="playbackPlayModeData"></param>
        public void GoTo(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GoTo() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                InternalCommandService.Instance.ImageExporterGoTo(_sessionId, timestamp, playbackPlayModeData);
                // Cleared after the server moves, so the next navigation call fetches from the new
                // position.
                _metadataCache.Clear();
            }
        }

        /// <summary>
        /// Get next available data entry.
        /// The cached block is used first; when it is exhausted, the next block is fetched.
        /// </summary>
        /// <returns>Next data entry, or <c>null</c> if no more available.</returns>
        public MetadataPlaybackData GetNext()
        {
            // The Init check, locking and server access happen in GetNextViaLowerLevel. This
            // wrapper only records the time.
            var nextVideoData = GetNextViaLowerLevel();
            if (nextVideoData != null)
            {
                _lastReceived = nextVideoData.DateTime;
                return nextVideoData;
            }
            return null;
        }

        /// <summary>
        /// Get data after the specified timestamp, or the first entry after if there is no entry at specified timestamp.
        /// Note: This method IS using the cache.
        /// </summary>
        /// <param name="timestamp">Desired time.</param>
        /// <returns>Earliest data found after <paramref name="timestamp"/> or <c>null</c> if no data is found.</returns>
        public MetadataPlaybackData GetNext(DateTime timestamp)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetNext() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check if cached data exists, and return data from cache if match found
                var cachedData = _metadataCache.FindCacheEntryAfter(timestamp);
                if (cachedData != null)
                    return cachedData;

                //Get data from some time after the timestamp. Cache does not have anything after the timestamp.
                var recordingList = InternalCommandService.Instance.ImageExporterRawGetAfter(_sessionId, Item.FQID, timestamp, false);
                // A null block clears the cache. An empty block is cached as empty, and FirstEntry
                // then returns null.
                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                // Sets the cursor to 0 so a following GetNext walks forward through the new block.
                return _metadataCache.FirstEntry;
            }
        }

        /// <summary>
        /// Get data before the current position.
        /// The cached block is used first; when it is exhausted, the previous block is fetched.
        /// </summary>
        /// <returns>Latest data found before current position in Item playback or <c>null</c> if no data is found.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ignored", Justification = "Assignment is required to access property, but we don't need the value")]
        public MetadataPlaybackData GetPrevious()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetPrevious() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check cache
                var cachedData = _metadataCache.GetPrevious();
                if (cachedData != null)
                    return cachedData;

                //Go back from current position
                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Previous", false);

                if ((recordingList == null) || (recordingList.List == null) || !recordingList.List.Any())
                {
                    // do not touch cache when statement goes false
                    var ignored = _metadataCache.FirstEntry;
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                // The cursor is set to the last entry so further GetPrevious calls walk backwards
                // through the new block.
                return _metadataCache.LastEntry;
            }
        }

        /// <summary>
        /// Returns the data before the timestamp, using the cache when it holds a match.
        /// </summary>
        /// <param name="timestamp">Desired time.</param>
        /// <returns>The latest data before the timestamp, or <c>null</c> if no data is found.</returns>
        public MetadataPlaybackData GetPrevious(DateTime timestamp)
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetPrevious() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check if cached data exists
                var cachedData = _metadataCache.FindCacheEntryBefore(timestamp);
                if (cachedData != null)
                    return cachedData;

                //Go back from desired position
                var recordingList = InternalCommandService.Instance.ImageExporterRawGetBefore(_sessionId, Item.FQID, timestamp, false);

                // Unlike GetPrevious(), an empty list here is cached as an empty block and null is
                // returned.
                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                return _metadataCache.LastEntry;
            }
        }

        /// <summary>
        /// Get next available data entry.
        /// The cached block is used first; when it is exhausted, the next block is fetched.
        /// </summary>
        /// <returns>Next data, or <c>null</c> if no more data available.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ignored", Justification = "Assignment is required to access property, but we don't need the value")]
        private MetadataPlaybackData GetNextViaLowerLevel()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetNextViaLowerLevel() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                //Check cache, do not use cache is current position is 'last', else the system will not go forward
                var cachedData = _metadataCache.GetNext();
                if (cachedData != null)
                    return cachedData;

                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Next", false);

                if ((recordingList == null) || (recordingList.List == null) || !recordingList.List.Any())
                {
                    // do not touch cache when statement goes false
                    var ignored = _metadataCache.LastEntry;
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                // The cursor starts at 0, so further GetNext calls are served from this block
                // before the server is asked.
                return _metadataCache.FirstEntry;
            }
        }

        /// <summary>
        /// Get the data entry from the navigated Item from the beginning of the previous sequence.
        /// </summary>
        /// <returns>Data</returns>
        public MetadataPlaybackData GetPreviousSequence()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetPreviousSequence() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // Sequence, Begin and End jumps never read the cache. The block they return always
                // replaces it, and a null one clears it.
                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "PreviousSequence", false);

                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                return _metadataCache.FirstEntry;
            }
        }

        /// <summary>
        /// Get the data entry from the navigated Item from the beginning of the next sequence
        /// </summary>
        /// <returns>Data</returns>
        public MetadataPlaybackData GetNextSequence()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("RawideoSource:GetNextSequence() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "NextSequence", false);

                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                return _metadataCache.FirstEntry;
            }
        }

        /// <summary>
        /// Skip to the first data
        /// </summary>
        /// <returns>Data</returns>
        public MetadataPlaybackData GetBegin()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetBegin() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Begin", false);

                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                return _metadataCache.FirstEntry;
            }
        }

        /// <summary>
        /// Skip to the last data
        /// </summary>
        /// <returns>Data</returns>
        public MetadataPlaybackData GetEnd()
        {
            if (_sessionId == null)
                throw new InvalidOperationException("MetadataPlaybackSource:GetEnd() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                var recordingList = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "End", false);

                if ((recordingList == null) || (recordingList.List == null))
                {
                    _metadataCache.Clear();
                    return null;
                }

                _metadataCache.SetCacheContents(recordingList.List.Select(input => ConvertToMetadataPlaybackContent(input)));

                // Returns the last entry and parks the cursor there, so GetPrevious walks back
                // through the block.
                return _metadataCache.LastEntry;
            }
        }

        /// <summary>
        /// When this source is active in Application server, and the user log in with another server, then just switch the returned data.
        /// In other cases just ignore.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void TokenChangedEvent(object sender, EventArgs e)
        {
            lock (_syncObject)
            {
                // Token changes before Init or after Close are ignored.
                if (_sessionId == null)
                    return; // no Init() called wait

                // At most three attempts are made, and each failure is logged. After the third
                // failure the handler gives up without throwing.
                const int maxRetries = 3;
                var retry = maxRetries;
                var done = false;
                while (!done && retry-- > 0)
                {
                    try
                    {
                        // sender is taken to be the LoginSettings subscribed in Init.
                        InternalCommandService.Instance.SetNewToken(_sessionId, ((LoginSettings)sender).Token);
                        done = true;
                    }
                    catch (Exception e2)
                    {
                        EnvironmentManager.Instance.Log(true, "MetadataPlaybackSource:TokenChangedEvent", e2.Message, e2);
                    }
                }
            }
        }

        /// <summary>
        /// Convert argument <paramref name="input"/> to a specific class with convenient accessor functions.
        /// </summary>
        /// <param name="input">Object to convert.</param>
        /// <returns>Converted object.</returns>
        private MetadataPlaybackData ConvertToMetadataPlaybackContent(RawVideoSourceData input)
        {
            MetadataContent metadataContent = null;
            // Null or empty content gives a null Content instead of a MetadataContent built from
            // no bytes.
            if (input.Content != null && input.Content.Any())
            {
                //Make MetadataContent from byte[] 
                metadataContent = new MetadataContent(input.Content);
            }

            // Next and previous times are null when the server flags them unavailable, whatever
            // the raw time fields hold.
            var result = new MetadataPlaybackData()
            {
                SequenceNumber = input.SequenceNumber,
                DateTime = input.DateTime,
                NextDateTime = input.IsNextAvailable ? input.NextDateTime : (DateTime?)null,
                PreviousDateTime =
                    input.IsPreviousAvailable
                        ? input.PreviousDateTime
                        : (DateTime?)null,
                Content = metadataContent
            };

            return result;
        }

        private object SystemConfigChangedEvent(Message message, FQID dest, FQID sender)
        {
            // Messages whose data is not a List<FQID> are ignored.
            var fqidList = message.Data as List<FQID>;
            if (fqidList != null && _item != null)
            {
                foreach (var fqid in fqidList)
                {
                    // fqid.Parent is not set for these
                    if(fqid.ObjectId == _item.FQID.ObjectId)
                    {
                        // Found match, replace _item.FQID
                        Item item;
                        // Looked up in the user context's configuration when the server ID has
                        // one, otherwise in the global configuration.
                        if (fqid.ServerId.UserContext != null)
                            item = fqid.ServerId.UserContext.Configuration.GetItem(fqid);
                        else
                            item = Configuration.Instance.GetItem(fqid);

                        // Not found
                        if (item == null)
                            break;
                        // Replaces the FQID on _item in place and without taking the lock. Later
                        // server calls that pass Item.FQID use the new value.
                        _item.FQID = item.FQID;
                        break;
                    }
                }
            }
            // Always returns null.
            return null;
        }
    }
}
