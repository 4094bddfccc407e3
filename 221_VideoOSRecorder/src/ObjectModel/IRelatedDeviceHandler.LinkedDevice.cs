/*
 * Notifies a handler that a linked device, given by its id, started at a given timestamp.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IRelatedDeviceHandler
    {
        void LinkedDeviceStarted(Guid linkedDeviceId, DateTime timestamp);
    }
}
