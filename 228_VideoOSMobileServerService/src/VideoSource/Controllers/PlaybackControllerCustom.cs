/*
 * Keeps a shared playback clock for a group of clients. The time is derived rather than stored: an
 * anchor pair (playback time, wall-clock UTC) plus the speed and direction gives the current time.
 * Every change of state, seek or client report re-anchors the clock at the moment of the change. A
 * timer ticks Fps times a second and pushes the time to registered clients, clamping or looping at
 * the ends of PlaybackRange. Client callbacks always run on a snapshot taken outside the lock,
 * each isolated by its own try/catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackParamsHelper;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    /// <summary>
    /// A playback group's own clock: it plays forward or backward at its speed within its playback
    /// range (stopping at its ends, or starting again when looping) and tells its clients the time
    /// Fps times a second while it plays.
    /// </summary>
    internal class PlaybackControllerCustom : IPlaybackController, IDisposable
    {
        private readonly object _locker = new object();
        /// <summary>
        /// Registered clients, keyed by the id that RegisterClient returns.
        /// </summary>
        private readonly Dictionary<Guid, ClientData> _clients = new Dictionary<Guid, ClientData>();
        private readonly Timer _timer;
        private PlaybackState _state = PlaybackState.Stopped;
        /// <summary>
        /// Always a positive magnitude: the direction comes from _state.
        /// </summary>
        private double _speed = 1;
        private bool _autoLoop;
        private int _fps;
        // The playback time at _anchorUtc; the clock runs from there.
        private DateTime _anchorTime;
        private DateTime _anchorUtc = DateTime.UtcNow;
        /// <summary>
        /// Updated on register and unregister; HasExpired measures idle time from it.
        /// </summary>
        private DateTime _lastActivityUtc = DateTime.UtcNow;

        public PlaybackControllerCustom(VideoChannel.TimeRange playbackRange)
        {
            PlaybackRange = playbackRange;
            // With no range, the clock starts at the current UTC time.
            _anchorTime = playbackRange?.Begin ?? DateTime.UtcNow;
            // The timer is created idle; the Fps setter that follows arms it.
            _timer = new Timer(state => OnTick());
            // This build's own notification rate until a caller sets one.
            Fps = 5;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public Guid? InvestigationId { get; set; }

        public VideoChannel.TimeRange PlaybackRange { get; set; }

        public int Fps
        {
            get { return _fps; }
            set
            {
                _fps = value > 0 ? value : 1;
                // The period uses integer division: 5 gives 200 ms, 3 gives 333 ms, and 0 or a
                // negative value becomes 1, giving 1000 ms.
                _timer.Change(0, 1000 / _fps);
            }
        }

        public int ClientsCount
        {
            get { lock (_locker) return _clients.Count; }
        }

        public bool SupportsFrameMoves
        {
            get { lock (_locker) return _clients.Values.Any(client => client.ObtainFrame != null); }
        }

        /// <summary>
        /// A speed of 0 keeps the current speed; its sign is taken from the state.
        /// </summary>
        public void ChangeState(PlaybackState newState, double speed = 0, bool autoLoop = false)
        {
            lock (_locker)
            {
                // Re-anchoring first fixes the time already played at the old speed and direction.
                // Without it, the new speed would be applied to the whole span since the last
                // anchor.
                Anchor(CurrentTime(DateTime.UtcNow));
                _state = newState;
                _autoLoop = autoLoop;
                if (speed != 0)
                    _speed = Math.Abs(speed);
            }
            // Every client is told the new state and the speed now in effect, even when the speed
            // was kept.
            ForEachClient(client =>
            {
                client.StateChanged?.Invoke(newState);
                client.SpeedChanged?.Invoke(_speed);
            });
        }

        public void GetState(out PlaybackState newState, out double speed)
        {
            lock (_locker)
            {
                newState = _state;
                speed = _speed;
            }
        }

        public Guid RegisterClient(StateChanged stateChanged, TimeChanged timeChanged, SpeedChanged speedChanged = null,
            ObtainFrame obtainFrame = null, bool clientProvidesFeedback = true, SequenceDataProvider sequenceDataProvider = null)
        {
            var client = new ClientData
            {
                Id = Guid.NewGuid(),
                StateChanged = stateChanged,
                TimeChanged = timeChanged,
                SpeedChanged = speedChanged,
                ObtainFrame = obtainFrame,
                ClientProvidesFeedback = clientProvidesFeedback,
                SequenceDataProvider = sequenceDataProvider
            };
            lock (_locker)
            {
                // Each registration gets a fresh id, so registering the same callbacks twice adds
                // two clients.
                _clients[client.Id] = client;
                _lastActivityUtc = DateTime.UtcNow;
            }
            return client.Id;
        }

        public void UnregisterClient(Guid clientId)
        {
            lock (_locker)
            {
                // Removing an unknown id changes nothing but still counts as activity.
                _clients.Remove(clientId);
                _lastActivityUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// A client that reports its own time (the frame it shows) moves the clock to it.
        /// </summary>
        public void ClientTimeChanged(Guid clientId, PlaybackTimeInformationCustom clientTimeInformationData)
        {
            lock (_locker)
            {
                // Reports from unknown clients, from clients registered without feedback, or with
                // null data are ignored.
                if (_clients.TryGetValue(clientId, out var client) && client.ClientProvidesFeedback && clientTimeInformationData != null)
                    Anchor(clientTimeInformationData.CurrentTime);
            }
        }

        public bool HasExpired(TimeSpan timeout)
        {
            // The controller counts as expired only with no clients and no register or unregister
            // within the timeout.
            lock (_locker)
                return _clients.Count == 0 && DateTime.UtcNow - _lastActivityUtc > timeout;
        }

        public void GoToTime(DateTime utcTime)
        {
            lock (_locker)
                Anchor(utcTime);
            // A reset flag of true tells clients that the time jumped rather than advanced.
            ForEachClient(client => client.TimeChanged?.Invoke(utcTime, true));
        }

        public DateTime GetPlaybackTime()
        {
            lock (_locker)
                return CurrentTime(DateTime.UtcNow);
        }

        /// <summary>
        /// The range's ends, and a frame step through the first client that moves by frames; other
        /// seeks are the clients' own.
        /// </summary>
        public void HandleCommand(SeekType seekType)
        {
            switch (seekType)
            {
                // When PlaybackRange is null, these cases do not match and the command does
                // nothing.
                case SeekType.DatabaseStart when PlaybackRange != null:
                    GoToTime(PlaybackRange.Begin);
                    break;
                case SeekType.DatabaseEnd when PlaybackRange != null:
                    GoToTime(PlaybackRange.End);
                    break;
                case SeekType.FrameNext:
                case SeekType.FramePrevious:
                    ObtainFrame obtainFrame;
                    lock (_locker)
                        obtainFrame = _clients.Values.Select(client => client.ObtainFrame).FirstOrDefault(frame => frame != null);
                    // The frame is obtained outside the lock. When no client can step or no frame
                    // comes back, the clock stays where it is.
                    var jpeg = obtainFrame?.Invoke(seekType == SeekType.FrameNext ? FrameMove.Next : FrameMove.Previous);
                    if (jpeg != null)
                        GoToTime(jpeg.DateTime);
                    break;
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        private void Anchor(DateTime time)
        {
            _anchorTime = time;
            _anchorUtc = DateTime.UtcNow;
        }

        private DateTime CurrentTime(DateTime utcNow)
        {
            // While stopped, the time stays at the anchor.
            if (_state == PlaybackState.Stopped)
                return _anchorTime;
            // Example: anchor 12:00:00, speed 2 and 3 s of wall time elapsed give 6 s. Playing
            // forward reads 12:00:06; playing backward reads 11:59:54.
            var elapsed = TimeSpan.FromTicks((long)((utcNow - _anchorUtc).Ticks * _speed));
            return _state == PlaybackState.PlayingForward ? _anchorTime + elapsed : _anchorTime - elapsed;
        }

        private void OnTick()
        {
            DateTime time;
            var reset = false;
            var stopped = false;
            lock (_locker)
            {
                if (_state == PlaybackState.Stopped)
                    return;
                time = CurrentTime(DateTime.UtcNow);
                var range = PlaybackRange;
                // Example: with range 10:00–11:00, playing forward past 11:00 jumps back to 10:00
                // when looping, with reset. Otherwise it is held at 11:00 and the clock stops.
                // Playing backward loops to End or stops at Begin.
                if (range != null && (time > range.End || time < range.Begin))
                {
                    if (_autoLoop)
                    {
                        time = _state == PlaybackState.PlayingForward ? range.Begin : range.End;
                        reset = true;
                    }
                    else
                    {
                        time = time > range.End ? range.End : range.Begin;
                        _state = PlaybackState.Stopped;
                        stopped = true;
                    }
                    // Re-anchoring at the boundary lets the looped clock run on from there, or
                    // holds the stopped clock at the end.
                    Anchor(time);
                }
            }
            // Callbacks run outside the lock. The Stopped state is sent only once, on the tick
            // that reached the end, because later ticks return early.
            ForEachClient(client =>
            {
                client.TimeChanged?.Invoke(time, reset);
                if (stopped)
                    client.StateChanged?.Invoke(PlaybackState.Stopped);
            });
        }

        private void ForEachClient(Action<ClientData> action)
        {
            List<ClientData> clients;
            // A snapshot lets callbacks register or unregister clients without changing the
            // collection being enumerated or holding the lock.
            lock (_locker)
                clients = _clients.Values.ToList();
            foreach (var client in clients)
            {
                try
                {
                    action(client);
                }
                catch (Exception ex)
                {
                    // One failing client is logged and skipped, so the others are still notified.
                    Log.Error("PlaybackControllerCustom", ex.Message);
                }
            }
        }
    }
}
