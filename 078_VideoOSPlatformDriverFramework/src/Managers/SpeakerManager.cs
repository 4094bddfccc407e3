/*
 * Base speaker output for a driver. Without overrides, stream creation throws, sending a frame
 * logs an error and reports NoConnection, and Destroy does nothing.
 */
using System;
using VideoOS.Platform.DriverFramework.Data;
using VideoOS.Platform.DriverFramework.Exceptions;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class SpeakerManager
    {
        public SpeakerManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        public virtual Guid CreateSpeakerStream(string deviceId)
        {
            // The exception text includes the device id; no stream id exists until a subclass
            // overrides this.
            throw new DRARIVELDriverException("Unable to create speaker stream for device " + deviceId);
        }
        
        public virtual SpeakerStreamStatus SendFrame(Guid speakerStreamInstance, AudioHeader audioHeader, byte[] data)
        {
            Toolbox.Log.LogError("SendFrame", "{0} not implemented", nameof(SpeakerManager));
            return SpeakerStreamStatus.NoConnection;
        }

        public virtual void Destroy(Guid speakerStreamInstance)
        {
        }
    }
}
