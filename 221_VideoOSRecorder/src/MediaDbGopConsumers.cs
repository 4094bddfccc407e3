/*
 * Forwards recorder commands to one MediaDbGopConsumer per in-use, non-edge track, and merges the
 * state events of those consumers into single events of its own. Configure creates consumers for
 * newly used tracks and sets aside those no longer used until StreamConfigurationDone stops them.
 * It then publishes a snapshot list under a lock. The start, recording, frame-rate and all-frames
 * methods iterate that snapshot under the same lock and store the requested state in flags, so
 * consumers created by a later Configure are brought to the same state. Configure must run before
 * any of those methods, because the snapshot starts as null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Recorder.ObjectModel;


namespace VideoOS.Recorder
{
    internal class MediaDbGopConsumers : IMediaDbConsumer
    {
        Device _device;
        IRecorderEnvironment _recorderEnvironment;
        /// <summary>
        /// Keyed by track DefinitionId. Only Configure adds or removes entries, and
        /// FindConsumerForTrackDefinition looks consumers up here.
        /// </summary>
        Dictionary<Guid, MediaDbGopConsumer> _mediaDbConsumers;
        /// <summary>
        /// Copy of the dictionary values, replaced as a whole at the end of Configure. Every
        /// command method iterates this list, not the dictionary.
        /// </summary>
        List<MediaDbGopConsumer> _mediaDbConsumersImmutable;
        object _mediaDbConsumersImmutableLock = new object();
        /// <summary>
        /// Consumers removed by Configure. Their Stop is deferred until StreamConfigurationDone
        /// runs.
        /// </summary>
        List<MediaDbGopConsumer> _mediaDbConsumersNoLongerActive;
        /// <summary>
        /// These flags and the frame rate hold the last requested state, which Configure replays
        /// onto each newly created consumer.
        /// </summary>
        volatile bool _isStarted;
        volatile bool _isRecording;
        volatile bool _isManualRecording;
        volatile bool _isRecordingAllFrames;
        /// <summary>
        /// Null means no frame rate override. SetFramerate sets it and ResetFramerate clears it.
        /// </summary>
        double? _currentFramerate;
        /// <summary>
        /// Counts of consumers currently reporting recording, manual recording and write failure.
        /// The handlers raise the aggregate event only when a count goes from 0 to 1 or from 1 to
        /// 0.
        /// </summary>
        volatile int _recording;
        volatile int _manualRecording;
        volatile int _writeError;

        /// <summary>
        /// Create a MediaDbGopConsumers class. This is a MediaDbConsumer class for GOP usage; edge tracks are skipped.
        /// </summary>
        public MediaDbGopConsumers(Device device, IRecorderEnvironment recorderEnvironment)
        {
            _device = device;
            _recorderEnvironment = recorderEnvironment;
            _mediaDbConsumers = new Dictionary<Guid, MediaDbGopConsumer>();
            _mediaDbConsumersImmutable = null;
            _mediaDbConsumersNoLongerActive = new List<MediaDbGopConsumer>();
        }

        internal event EventHandler<RecordingStateChangedEventArgs> RecordingStateChanged;

        internal event EventHandler<RecordingStateChangedEventArgs> ManualRecordingStateChanged;

        internal event EventHandler<WriteGopStateChangedEventArgs> WriteGopStateChanged;

        /// <summary>
        /// Call this method when the device information has been updated.
        /// </summary>
        public void Configure(DeviceUpdateInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceInfo));
            }

            var listOfStarted = new List<MediaDbGopConsumer>();
            foreach (var track in deviceInfo.Tracks)
            {
                // Edge tracks never get a consumer, so FindConsumerForTrackDefinition throws for
                // them.
                if (track.Kind == TrackType.Edge)
                {
                    continue;
                }
                if (!_mediaDbConsumers.ContainsKey(track.DefinitionId))
                {
                    // A track that is not yet known and not in use is ignored entirely.
                    if (track.InUse)
                    {
                        var c = new MediaDbGopConsumer(_device, track, _recorderEnvironment);
                        c.RecordingStateChanged += OnRecordingStateChanged;
                        c.ManualRecordingStateChanged += OnManualRecordingStateChanged;
                        c.WriteGopStateChanged += OnWriteGopStateChanged;

                        _mediaDbConsumers.Add(track.DefinitionId, c);
                        listOfStarted.Add(c);
                    }
                }
                else
                {
                    if (!track.InUse)
                    {
                        // The consumer is set aside rather than stopped here, and its event
                        // handlers remain attached.
                        _mediaDbConsumersNoLongerActive.Add(_mediaDbConsumers[track.DefinitionId]);
                        _mediaDbConsumers.Remove(track.DefinitionId);
                    }
                }
            }

            // Every remaining consumer, both new and existing, receives the device info before any
            // new one is started.
            foreach (var cons in _mediaDbConsumers.Values)
            {
                cons.Configure(deviceInfo);
            }

            // Reading the flags and publishing the snapshot share one lock with the command
            // methods. A concurrent StartRecording therefore either sees the new consumers in the
            // snapshot or sets the flag before they are replayed. Replayed recording starts use
            // the current UTC time, not the prebuffer timestamp of the original call.
            lock (_mediaDbConsumersImmutableLock)
            {
                foreach (var started in listOfStarted)
                {
                    if (_isStarted)
                    {
                        started.Start();
                    }
                    if (_isRecording)
                    {
                        started.StartRecording(DateTime.UtcNow);
                    }
                    if (_isManualRecording)
                    {
                        started.StartManualRecording(DateTime.UtcNow);
                    }
                    if (_isRecordingAllFrames)
                    {
                        started.SetRecordAllFrames(true);
                    }

                    if (_currentFramerate.HasValue)
                    {
                        started.SetFramerate(_currentFramerate.Value);
                    }
                }

                // The published list includes consumers added in this call and excludes those
                // removed.
                _mediaDbConsumersImmutable = new List<MediaDbGopConsumer>(_mediaDbConsumers.Values);
            }
        }

        public void StreamConfigurationDone()
        {
            // Stops every consumer retired by Configure calls since the last call, then empties
            // the list so that each one is stopped once.
            _mediaDbConsumersNoLongerActive.ForEach(c=>c.Stop());
            _mediaDbConsumersNoLongerActive.Clear();
        }

        /// <summary>
        /// Only in-use, non-edge tracks that Configure has seen are found. Any other id throws
        /// InvalidOperationException.
        /// </summary>
        public IMediaDbGopConsumer FindConsumerForTrackDefinition(Guid definitionId)
        {
            if (_mediaDbConsumers.TryGetValue(definitionId, out var consumer))
            {
                return consumer;
            }

            throw new InvalidOperationException("Missing consumer for track definition id: " + definitionId);
        }

        /// <summary>
        /// Call this method to start consumption.
        /// </summary>
        public void Start()
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.Start();
                });
                // The flag is set after all children have started, inside the lock, so Configure
                // reads a value that matches the snapshot.
                _isStarted = true;
            }
        }

        /// <summary>
        /// Call this method to stop consumption.
        /// </summary>
        public void Stop()
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.Stop();
                });
                _isStarted = false;
            }
        }

        /// <summary>
        /// Call this method to enable standard (time profile controlled) recording.
        /// </summary>
        /// <param name="prebufferTimestamp">The timestamp of the start of the pre-buffer.</param>
        public void StartRecording(DateTime prebufferTimestamp)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.StartRecording(prebufferTimestamp);
                });
                // Configure later starts recording on new consumers while this flag is true.
                _isRecording = true;
            }
        }

        /// <summary>
        /// Call this method to disable standard (time profile controlled) recording.
        /// </summary>
        /// <param name="prebufferTimestamp">The timestamp of the start of the pre-buffer.</param>
        public void StopRecording(DateTime prebufferTimestamp)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.StopRecording(prebufferTimestamp);
                });
                _isRecording = false;
            }
        }

        /// <summary>
        /// Returns true only if every consumer accepted the request.
        /// </summary>
        public bool StartManualRecording(DateTime prebufferTimestamp)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                bool res = true;
                // Every consumer is asked even after one fails, and the results are ANDed. For
                // example, true, false, true gives false. The flag is set to true whatever the
                // result.
                foreach (var imd in _mediaDbConsumersImmutable)
                {
                    bool r = imd.StartManualRecording(prebufferTimestamp);
                    res &= r;
                }

                _isManualRecording = true;
                return res;
            }
        }

        public void StopManualRecording(DateTime stopTimestamp)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.StopManualRecording(stopTimestamp);
                });
                // New consumers are no longer put into manual recording once this flag is cleared.
                _isManualRecording = false;
            }
        }

        public void SetRecordAllFrames(bool value)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.SetRecordAllFrames(value);
                });
                // Stored so Configure can apply the same setting to consumers created later.
                _isRecordingAllFrames = value;
            }
        }

        public void SetFramerate(double fps)
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.SetFramerate(fps);
                });
                // Remembered so consumers added later by Configure get the same frame rate.
                _currentFramerate = fps;
            }
        }

        public void ResetFramerate()
        {
            lock (_mediaDbConsumersImmutableLock)
            {
                _mediaDbConsumersImmutable.ForEach(delegate (MediaDbGopConsumer mediaDbConsumer)
                {
                    mediaDbConsumer.ResetFramerate();
                });
                // Clearing the value means Configure no longer sets a frame rate on consumers it
                // creates.
                _currentFramerate = null;
            }
        }

        void OnRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            if (e.IsRecording)
            {
                // For example, when two consumers start, the count reaches 1 and the event fires,
                // then reaches 2 and nothing fires. When both stop, the count drops to 1 silently
                // and to 0 with the event. The forwarded args are those of the child that caused
                // the transition.
                int numIsRecording = Interlocked.Increment(ref _recording);
                if (numIsRecording == 1)
                {
                    RecordingStateChanged?.Invoke(this, e);
                }
            }
            else
            {
                int numIsRecording = Interlocked.Decrement(ref _recording);
                if (numIsRecording == 0)
                {
                    RecordingStateChanged?.Invoke(this, e);
                }
            }

        }

        void OnManualRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            if (e.IsRecording)
            {
                // Same counting as OnRecordingStateChanged, applied to manual recording.
                int numIsRecording = Interlocked.Increment(ref _manualRecording);
                if (numIsRecording == 1)
                {
                    ManualRecordingStateChanged?.Invoke(this, e);
                }
            }
            else
            {
                int numIsRecording = Interlocked.Decrement(ref _manualRecording);
                if (numIsRecording == 0)
                {
                    ManualRecordingStateChanged?.Invoke(this, e);
                }
            }
        }

        void OnWriteGopStateChanged(object sender, WriteGopStateChangedEventArgs e)
        {
            // The first consumer that fails raises the failure once, and the event with the
            // cleared state fires only when the last failing consumer reports success. A success
            // report from a consumer that never failed also decrements the count.
            if (e.FailureWritingGop)
            {
                int numIsFailingWrites = Interlocked.Increment(ref _writeError);
                if (numIsFailingWrites == 1)
                {
                    WriteGopStateChanged?.Invoke(this, e);
                }
            }
            else
            {
                int numIsFailingWrites = Interlocked.Decrement(ref _writeError);
                if (numIsFailingWrites == 0)
                {
                    WriteGopStateChanged?.Invoke(this, e);
                }
            }
        }
    }
}
