using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Audits continuous PTZ moves once a session: the first move of a user on a device writes
    /// the move-start audit entry; further moves while the session lasts (moves less than
    /// SessionIdleTime apart) are not written again.
    /// </summary>
    internal sealed class PtzSessionLogger
    {
        private static readonly TimeSpan SessionIdleTime = TimeSpan.FromSeconds(30);

        private readonly Dictionary<Tuple<Guid, string>, DateTime> _lastMoves = new Dictionary<Tuple<Guid, string>, DateTime>();

        public static PtzSessionLogger Instance { get; } = new PtzSessionLogger();

        public void RegisterPtzSessionInfo(IRecorderEnvironment recorderEnvironment, string userName, Guid deviceId, int priority, string ipAddress, string deviceName, string recorderName)
        {
            var key = Tuple.Create(deviceId, userName);
            DateTime now = DateTime.UtcNow;
            lock (_lastMoves)
            {
                bool inSession = _lastMoves.TryGetValue(key, out DateTime lastMove) && now - lastMove < SessionIdleTime;
                _lastMoves[key] = now;
                if (inSession)
                    return;
            }
            recorderEnvironment.LogManager.AddLogEntry(LogEntryAuditFactory.AuditPtzMoveStart(deviceId, deviceName, recorderName, userName, ipAddress));
        }
    }
}
