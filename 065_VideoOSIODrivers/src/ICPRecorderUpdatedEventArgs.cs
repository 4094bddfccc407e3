using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A recorder of the remote system changed (its address): the devices on that recorder reset
    /// their connection.
    /// </summary>
    public class ICPRecorderUpdatedEventArgs : EventArgs
    {
        public ICPRecorderUpdatedEventArgs(Guid recorderId)
        {
            RecorderId = recorderId;
        }

        public Guid RecorderId { get; }
    }
}
