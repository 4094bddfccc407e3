/*
 * Abstract live-stream contract: the id that CreateStream returns is the session id later passed
 * to GetLiveFrame and DestroyStream. Every subclass keeps the container given at construction.
 */
using System;
using VideoOS.Platform.DriverFramework.Data;
using VideoOS.Platform.DriverFramework.Exceptions;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public abstract class StreamManager
    {
        public abstract Guid CreateStream(string deviceId, Guid streamId);

        public abstract GetLiveFrameResult GetLiveFrame(Guid sessionId, TimeSpan timeout);

        public abstract void DestroyStream(Guid sessionId);

        protected StreamManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }
    }
}
