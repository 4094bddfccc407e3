/*
 * Carries the stream reference id of a feed whose event registrations changed.
 */
using System;

namespace VideoOS.Recorder;

internal sealed class MediaFeedRegistrationChangedEventArgs : EventArgs
{
    public Guid StreamRefId { get; private set; }

    public MediaFeedRegistrationChangedEventArgs(Guid streamRefId)
    {
        StreamRefId = streamRefId;
    }
}
