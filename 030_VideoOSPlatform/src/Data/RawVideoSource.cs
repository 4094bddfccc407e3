using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The RawVideoSource class is used for requesting raw data from a Camera. 
    /// <seealso cref="VideoSource"/>
    /// </summary>
    public class RawVideoSource : VideoSource
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="item">Item of the camera to use with this RawVideoSource</param>
        public RawVideoSource(Item item) : base(item)
        {
            // Until the first fetch there is no real position, so the construction time stands in
            // as the starting point for GetNext().
            _lastReceived = DateTime.UtcNow; //feed with a default value
        }

        /// <summary>
        /// Null means not connected. Every Get/GoTo method checks it and throws
        /// ImplementationDRARIVELException while it is null.
        /// </summary>
        private object _sessionId;
        /// <summary>
        /// Timestamp of the newest item received so far. DateTime.MaxValue marks that the last
        /// fetch returned nothing, and GetNext() then stops falling back to Get().
        /// </summary>
        private DateTime _lastReceived;
        /// <summary>
        /// Serializes every server call on this session, and keeps connect, disconnect and token
        /// refresh from overlapping.
        /// </summary>
        private readonly object _syncObject = new object();
        private LoginSettings _loginSettings;

        /// <summary>
        /// Initialize the RawVideoSource, including connecting to VMS for the selected camera.
        /// </summary>
        /// <exception cref="ImplementationDRARIVELException"> if a state error or configuration state request is incorrect.
        /// <exception cref="NotAuthorizedDRARIVELException"> if camera connection could not be established
        /// <remarks>Forwards to Init()</remarks>
        public override void Init(int width, int height)
        {
            // Raw data is delivered as stored, so the requested size has no effect and only gets
            // logged.
            EnvironmentManager.Instance.Log(false, "RawVideoSource:Init", "Width and Height ignored");
            Init();
        }

        /// <summary>
        /// Initialize the RawVideoSource, including connecting to VMS for the selected camera.
        /// </summary>
        /// <exception cref="ImplementationDRARIVELException"> if a state error or configuration state request is incorrect.
        /// <exception cref="NotAuthorizedDRARIVELException"> if camera connection could not be established
        public override void Init()
        {
            // A second Init() on an open source first closes the old session, so two server
            // sessions are never held at once.
            lock (_syncObject) //avoid connect twice
            {
                if (_sessionId != null)
                    Close();
            }
            // base.Init() runs outside the lock, between closing the old session and opening the
            // new one.
            base.Init();

            if (Item == null)
                throw new ImplementationDRARIVELException("You need to initialize Item property before calling Init()");
            // Only these four kinds are accepted. Any other kind throws before a connection is
            // attempted.
            if (Item.FQID.Kind != Kind.Camera && Item.FQID.Kind != Kind.Microphone && Item.FQID.Kind != Kind.Speaker && Item.FQID.Kind != Kind.Metadata)
                throw new ImplementationDRARIVELException("Only Cameras, Microphones, Speakers and Meta Datas are supported by RawDataSource");

            lock (_syncObject) //avoid connect twice and dont disconnect while connecting
            {
                // Connect and subscribe run under one lock so that Close() or a token change
                // cannot see a half-built session.
                _sessionId = InternalCommandService.Instance.ImageExporterConnect(Item.FQID, GetMediaType(), false);
                if (_sessionId == null)
                    throw new NotAuthorizedDRARIVELException("Unable to connect to requested camera:" + (Item.Name ?? ""));
                _loginSettings = LoginSettingsCache.GetLoginSettings(Item.FQID);
                // The subscription lets the session follow login token renewals. Close() removes
                // it again, so every Init() must be matched by a Close().
                if (_loginSettings != null)
                    _loginSettings.TokenChangedEvent += TokenChangedEvent;
            }
        }

        /// <summary>
        /// Maps the item kind to the media type string used by ImageExporterConnect. Init() has
        /// already rejected other kinds, so the final return only satisfies the compiler.
        /// </summary>
        private string GetMediaType()
        {
            if (Item.FQID.Kind == Kind.Camera)
                return "VIDEO";
            if (Item.FQID.Kind == Kind.Microphone || Item.FQID.Kind == Kind.Speaker)
                return "AUDIO";
            if (Item.FQID.Kind == Kind.Metadata)
                return "METADATA";
            return "VIDEO";
        }

        /// <summary>
        /// Close the camera connection. 
        /// This call will free up resources for other Smart Client user instances, or 
        /// if not called, resources claimed by this instance will be freed up when Smart Client detects
        /// that the requesting instance session has expired. 
        /// </summary>
        public override void Close()
        {
            // The base is closed first. The server disconnect runs only if a session was actually
            // opened.
            base.Close();
            if (_sessionId != null)
            {
                // _sessionId is checked once before the lock, so two Close() calls at the same
                // moment could both enter this block.
                lock (_syncObject)
                {
                    InternalCommandService.Instance.ImageExporterDisconnect(_sessionId);
                    _sessionId = null;
                    if (_loginSettings != null)
                        _loginSettings.TokenChangedEvent -= TokenChangedEvent;
                }
            }
        }

        /// <summary>
        /// Return the internal SessionID. 
        /// <remark>This is only meant to be used when using the "Command" form for low level access.</remark>/> 
        /// </summary>
        public object SessionId
        {
            get { return _sessionId; }
        }

        /// <summary>
        /// Get raw data from the camera, at or after the supplied DateTime.
        /// </summary>
        /// <param name="dateTime"></param>DateTime to use for requesting data.
        /// <returns>RawVideoSourceData value containing requested data, or null if none available
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public override object Get(DateTime dateTime)
        {
            // The list overload below has no session check of its own, so this public entry point
            // guards it.
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:Get() - State error, must call Init() first. ");

            // Asks for at most one item within a one-day window starting at dateTime.
            List<object> raw = Get(dateTime, TimeSpan.FromDays(1), 1);

            if (raw != null && raw.Count > 0)
            {

                RawVideoSourceDataList rd = raw[0] as RawVideoSourceDataList;
                if (rd != null && rd.List.Count > 0)
                {
                    // The position moves to the newest frame in the returned batch, so a later
                    // GetNext() continues after it.
                    _lastReceived = rd.List[rd.List.Count - 1].DateTime;
                }
                else
                    _lastReceived = DateTime.MaxValue;

                return raw[0];
            }

            return null;
        }


        /// <summary>
        /// Get raw data from the camera, where each RawVideoSourceDataList typically contains 
        /// one frame of data. Frames may have different size, for example for motion JPEG. 
        /// One RawVideoSourceData is returned for each frame in a time interval. The time interval 
        /// is determined from maxTimeAfter and maxCountAfter. 
        /// <br/><br/>
        /// If ImageExporterConnect is called with mediaType = AUDIO, subsequent ImageExporterXxx calls
        /// will except audio data packages, and dateTime will have an approximate meaning relating to timeline,
        /// and can then be thought of as being video frame number.
        /// </summary>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <param name="maxTimeAfter">TimeSpan of the time interval, measured from dateTime.</param>
        /// <param name="maxCountAfter">Maximum number of valid RawVideoSourceDataList items with frames to be returned in returned list.</param>
        /// <returns>List with RawVideoSourceData objects. The list will be empty in case no data is available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.
        public override List<object> Get(DateTime dateTime, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Steps forward batch by batch. Each server call returns a RawVideoSourceDataList with
            // one or more frames, and each non-empty batch counts once toward maxCountAfter.
            bool finished = false;
            List<object> data = new List<object>();
            DateTime from = dateTime;
            while (!finished)
            {
                lock (_syncObject)
                {
                    // Each step takes the lock again, so other calls can run between steps of a
                    // long loop.
                    RawVideoSourceDataList rd = InternalCommandService.Instance.ImageExporterRawGetAt(_sessionId, Item.FQID, from);
                    if (rd != null && rd.List.Count > 0)
                    {
                        data.Add(rd);

                        //move forward in time
                        int last = rd.List.Count - 1;
                        _lastReceived = rd.List[last].DateTime;
                        // Adding 1 ms keeps the next request from returning the same frame again.
                        // Example: a last frame at 10:00:00.040 makes the next request start at
                        // 10:00:00.041.
                        from = rd.List[last].DateTime + TimeSpan.FromMilliseconds(1);
                    }
                    else
                    {
                        // An empty or null batch ends the loop and marks the end of data.
                        finished = true;
                        _lastReceived = DateTime.MaxValue;
                    }
                    // The loop stops once the count limit is met or the next start lies past
                    // dateTime + maxTimeAfter. With maxCountAfter ≤ 0 it still makes one request,
                    // because the check comes after the add.
                    if (data.Count >= maxCountAfter || from - dateTime > maxTimeAfter)
                        finished = true;
                }
            }
            // The result is empty rather than null when nothing is found.
            return data;
        }

        /// <summary>
        /// Get raw data from the camera, at specific closest DateTime.
        /// </summary>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <returns>RawVideoSourceData value containing requested data, or null if none available
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public override object GetNearest(DateTime dateTime)
        {
            // Unlike the stepping methods, this call does not move the _lastReceived position.
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetNearest() - State error, must call Init() first. ");

            lock (_syncObject)
                return InternalCommandService.Instance.ImageExporterRawGetNearest(_sessionId, Item.FQID, dateTime);
        }

        /// <summary>
        /// Get raw data from the camera, at specific reliable DateTime.
        /// </summary>
        /// <param name="dateTime">DateTime to use for requesting data.</param>
        /// <returns>RawVideoSourceData value containing requested data, or null if none available
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public override object GetAtOrBefore(DateTime dateTime)
        {
            // This call does not update _lastReceived either.
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetAtOrBefore() - State error, must call Init() first. ");

            lock (_syncObject)
                return InternalCommandService.Instance.ImageExporterRawGetAtOrBefore(_sessionId, Item.FQID, dateTime);
        }



        /// <summary>
        /// Requests a camera server to go into playback mode. This means that the camera server will now
        /// block camera driver functions and start retrieving recorded images.
        /// 
        /// The synchronous version of GoTo returns a status value to determine success or failure of the method.
        /// 
        /// Prior to use this method, you must connect using ImageExporter_Connect.
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception></summary>
        public bool GoToWithResult(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GoToWithResult() - State error, must call Init() first. ");

            // Returns the server's status for the playback request. GoTo() below discards it.
            lock (_syncObject)
                return InternalCommandService.Instance.ImageExporterGoTo2(_sessionId, timestamp, playbackPlayModeData);
        }

        /// <summary>
        /// Requests a camera server to go into playback mode. This means that the camera server will now
        /// block camera driver functions and start retrieving recorded images.
        /// 
        /// The synchronous version of GoTo wait until the camera server returns from return from playback mode.
        /// 
        /// Prior to use this method, you must connect using ImageExporter_Connect.
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception></summary>
        public void GoTo(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GoTo() - State error, must call Init() first. ");

            lock (_syncObject)
                InternalCommandService.Instance.ImageExporterGoTo(_sessionId, timestamp, playbackPlayModeData);
        }

        /// <summary>
        /// Get the next raw data available relative to the last data received. This is equal to calling
        /// GetNext(lastReceived + 1ms). This method is suitable to circumvent any problems with the server
        /// implementation not handling dateTime well when calling GetNext(datetime). So calling GetNext() multiple
        /// times moves data at regular, or gradually increasing time intervals, but will manage to include all
        /// data without repeating the same data.
        /// </summary>
        /// <returns>RawVideoSourceData value containing requested data, or null if none available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public override object GetNext()
        {
            // The server's own "Next" step is tried first, and the timestamp-based fetch is used
            // only when that returns nothing.
            DateTime lastReceived = _lastReceived;
            object next = GetNextViaLowerLevel();
            if (next != null)
                return next;
            
            
            //otherwise use NextDateTime, but it is not 100% reliable in adding the maximum number of images, rather it adds almost every time
            if (lastReceived != DateTime.MaxValue)
            {
                // Continues 1 ms after the last frame received. Example: a last frame at
                // 12:00:00.500 gives a request at 12:00:00.501.
                DateTime now = lastReceived + TimeSpan.FromMilliseconds(1);
                // Get(now) updates _lastReceived itself, so repeated calls keep moving forward.
                return Get(now);
            } else
                return null;
        }


        /// <summary>
        /// Stores the newest timestamp of a batch as the stepping position. A null or empty batch
        /// sets DateTime.MaxValue, the end-of-data marker.
        /// </summary>
        private void FillLastDateTime(RawVideoSourceDataList rawVideoSourceData)
        {
            if (rawVideoSourceData != null && rawVideoSourceData.List.Count > 0)
            {
                int last = rawVideoSourceData.List.Count - 1;
                _lastReceived = rawVideoSourceData.List[last].DateTime;
            }
            else
                _lastReceived = DateTime.MaxValue;

        }

        /// <summary>
        /// Get the next raw data available relative to dateTime. This method can be used to circumvent any problems with the server
        /// implementation not handling dateTime well. It is therefore recommended that calling GetNext(datetime) multiple
        /// times is done, providing a datetime based on the previously received datetime. If this is not handled properly, then
        /// calling GetNext(dateTime) indefinitely will not continue to get new data, but rather the same images or just skipping
        /// to a new datetime. 
        /// </summary>
        /// <param name="dateTime">DateTime of the last data received.</param>
        /// <returns>Last image received, relative to the provided datetime, or null if no data is available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetNext(DateTime dateTime)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetNext() - State error, must call Init() first. ");
            lock (_syncObject)
            {
                // Every stepping call updates _lastReceived, so a later GetNext() continues from
                // whichever call ran last.
                RawVideoSourceDataList result = InternalCommandService.Instance.ImageExporterRawGetAfter(_sessionId, Item.FQID, dateTime);
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Get previous raw data available relative to the last data received. This is equal to calling
        /// GetPrevious(lastReceived). This method is suitable to circumvent any problems with the server
        /// implementation not handling dateTime well when calling GetPrevious(datetime). So calling GetPrevious() multiple
        /// times moves raw data at regular, or gradually increasing time intervals, and is fully reliable in including all
        /// raw data in a step oriented way.
        /// </summary>
        /// <returns>RawVideoSourceData value containing requested data, or null if none available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetPrevious()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetPrevious() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // "Previous" steps back from the server session's own position, not from
                // _lastReceived.
                RawVideoSourceDataList result = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Previous");
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Get previous raw data available relative to dateTime. This method can be used to circumvent any problems with the server
        /// implementation not handling dateTime well. It is therefore recommended that calling GetPrevious(datetime) multiple
        /// times is done, providing a datetime based on the previously received datetime. If this is not handled properly, then
        /// calling GetPrevious(dateTime) indefinitely will not continue to get new data, but rather the same data or just skipping
        /// to a new datetime. 
        /// </summary>
        /// <param name="dateTime">DateTime of the last data received.</param>
        /// <returns>Previous data received, relative to the provided datetime, or null if no data is available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetPrevious(DateTime dateTime)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetPrevious() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                RawVideoSourceDataList result =  InternalCommandService.Instance.ImageExporterRawGetBefore(_sessionId, Item.FQID, dateTime);
                FillLastDateTime(result);
                return result;
            }
        }



        /// <summary>
        /// Uses the server session's "Next" command, which keeps its own position between calls.
        /// That position is set by GoTo and by earlier commands.
        /// </summary>
        private RawVideoSourceDataList GetNextViaLowerLevel()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetNextViaLowerLevel() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // A null or empty result sets _lastReceived to MaxValue. The caller GetNext()
                // keeps the earlier position for its timestamp fallback.
                RawVideoSourceDataList result = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Next");
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Get previous raw data for the last sequence.
        /// A sequence is considered so when there is motion detected.
        /// </summary>
        /// <returns>RawVideoSourceData value containing requested data, or null if none available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetPreviousSequence()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetPreviousSequence() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                RawVideoSourceDataList result = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "PreviousSequence");
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Get next raw data for the first sequence after playback mode has been entered.
        /// A sequence is considered so when there is motion detected.
        /// </summary>
        /// <returns>Next data received, or null if none available.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetNextSequence()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawideoSource:GetNextSequence() - State error, must call Init() first. ");

            // This is the only stepping call that does not update _lastReceived.
            lock (_syncObject)
                return InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "NextSequence");
        }

        /// <summary>
        /// Get the first data available in the recordings. This should only be used as a workaround in regards
        /// to identifying the begin, end, or individual continuous segments in the recordings, as the
        /// product doesn't provide this functionality systematically at this point in time.
        /// 
        /// Note: In case the recording is stored in such a way that it is not possible to determine the first and last sequences,
        /// the recordings will be scanned for max 30 days back and to the device Creation Date and Time for End and Begin.
        /// 
        /// This method will typically provide the first DateTime for a new recording, og the first between recordings
        /// further back in time.
        /// </summary>
        /// <returns>Data received at begin.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetBegin()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetBegin() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // Moves the position to the first recorded data, so later Next steps start from
                // there.
                RawVideoSourceDataList result = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "Begin");
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Get the last data available in the recordings. This should only be used as a workaround in regards
        /// to identifying the begin, end, or individual continuous segments in the recordings, as the
        /// product doesn't provide this functionality systematically at this point in time.
        /// 
        /// Note: In case the recording is stored in such a way that it is not possible to determine the first and last sequences,
        /// the recordings will be scanned for max 30 days back and to the device Creation Date and Time for End and Begin.
        /// 
        /// This method will typically provide the final DateTime of a recording.
        /// </summary>
        /// <returns>Data received at End.</returns>
        /// <exception cref="ImplementationDRARIVELException"> if a state error occurs, i.e. Init() have not been called.</exception>
        public RawVideoSourceDataList GetEnd()
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("RawVideoSource:GetEnd() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                // Moves the position to the last recorded data. A GetNext() after this finds
                // nothing and returns null.
                var result = InternalCommandService.Instance.ImageExporterRawCommand(_sessionId, "End");
                FillLastDateTime(result);
                return result;
            }
        }

        /// <summary>
        /// Pushes a renewed login token into the open session so the server connection stays valid.
        /// The sender must be the LoginSettings this source subscribed to.
        /// </summary>
        private void TokenChangedEvent(object sender, EventArgs e)
        {
            // A token change after Close() is ignored.
            if (_sessionId != null)
                lock (_syncObject)
                {
                    // Up to three attempts are made. Every failure is swallowed, so if all three
                    // fail the session keeps its old token without any error being raised.
                    int retryCount = 3;
                    bool success = false;

                    while (!success && (retryCount-- > 0))
                    {
                        try
                        {
                            InternalCommandService.Instance.SetNewToken(_sessionId, ((LoginSettings)sender).Token);
                            success = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
        }
    }
}
