/*
 * Event data carrying a read-only collection of microphone device ids; the audio controller's
 * muted and unmuted update events both pass it.
 */
using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.EventsArgs;

public sealed class UpdateMicrophonesEventArgs: EventArgs
{
    [NotNull]
    public IReadOnlyCollection<Guid> DeviceIds { get; }

    public UpdateMicrophonesEventArgs([NotNull] IReadOnlyCollection<Guid> deviceIds)
    {
        // Rejects a null collection here, so DeviceIds is never null afterwards.
        deviceIds.NullCheck();
        DeviceIds = deviceIds;
    }
}
