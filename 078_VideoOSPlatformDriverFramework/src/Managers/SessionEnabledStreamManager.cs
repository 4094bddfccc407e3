/*
 * Runs live streams as sessions. CreateStream builds a session through CreateSession and files it
 * under a new random id; GetLiveFrame reads from the session with that id; DestroyStream removes
 * and closes it. One lock guards the session table across threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.DriverFramework.Data;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class SessionEnabledStreamManager : StreamManager
    {
        public SessionEnabledStreamManager(Container container) : base(container)
        {
        }

        private readonly IDictionary<Guid, BaseStreamSession> _sessions = new Dictionary<Guid, BaseStreamSession>();
        private readonly object _lock = new object();

        /// <summary>
        /// Sealed so that subclasses customise only CreateSession. CreateSession runs inside the
        /// lock, so a slow one delays every other lookup.
        /// </summary>
        public sealed override Guid CreateStream(string deviceId, Guid streamId)
        {
            var sessionId = Guid.NewGuid();

            lock (_lock)
            {
                _sessions[sessionId] = CreateSession(deviceId, streamId,sessionId);
            }

            return sessionId;
        }

        public override GetLiveFrameResult GetLiveFrame(Guid sessionId, TimeSpan timeout)
        {
            var session = GetSession(sessionId);
            // Unknown or already destroyed ids throw here. A session that yields no frame in time
            // gives EmptyResult instead.
            if (session == null)
                throw new ArgumentException("Stream session not found:" + sessionId);

            BaseDataHeader header;
            byte[] data;
            if (!session.GetLiveFrame(timeout, out header, out data))
                return GetLiveFrameResult.EmptyResult;

            return new GetLiveFrameResult(StreamLiveStatus.DataReceived, header, data);
        }

        public sealed override void DestroyStream(Guid sessionId)
        {
            BaseStreamSession session = null;
            
            // GetSession takes the same lock again, which is allowed because C# locks are
            // reentrant. Close runs after the lock is released, so a slow close blocks no one.
            // Unknown ids are ignored.
            lock (_lock)
            {
                session = GetSession(sessionId);
                if (session == null)
                    return;

                _sessions.Remove(sessionId);
            }

            session.Close();
        }

        protected BaseStreamSession GetSession(Guid sessionId)
        {
            BaseStreamSession session;

            lock (_lock)
            {
                if (!_sessions.TryGetValue(sessionId, out session))
                {
                    return null;
                }
            }

            return session;
        }

        protected BaseStreamSession[] GetAllSessions()
        {
            lock (_lock)
            {
                return _sessions.Values.ToArray();
            }
        }

        protected virtual BaseStreamSession CreateSession(string deviceId, Guid streamId, Guid sessionId)
        {
            // The default session ignores the device, stream and session ids it is given.
            return new CalbeviaLogoStreamSession();
        }
    }
}
