/*
 * Describes a saved investigation as read-only properties: its time span, state and status with a
 * progress integer, cameras, exports, creator, audio flag and an optional expiry. PreviousParams
 * holds another entry of the same interface, so earlier parameters can be chained. The extended
 * interface adds a file path, user identity and server id, and the delegate looks up camera
 * parameters by camera id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public interface IInvestigationEntry {
        Guid Id { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        String Name { get; }
        InvestigationState State { get; }
        InvestigationSatus Status { get; }
        int StatusProgress { get; }
        IEnumerable<IInvestigationCamera> Cameras { get; }
        IInvestigationEntry PreviousParams { get; }
        DateTime CreatedAt { get; }
        DateTime ModifiedAt { get; }
        DateTime? ExpirationTime { get; }
        IInvestigationExports Exports { get; }
        IEnumerable<IExportEntry> ExportEntries { get; }
        string CreatedBy { get; }
        bool ContainsAudio { get; }
    }

    public interface IInvestigationEntryExt : IInvestigationEntry {
        string FilePath { get; }
        string Username { get; }
        string UserSid { get; }
        string FullUserName { get; }
        Guid ServerId { get; }
    }

    public delegate IInvestigationCameraParams InvestigationCameraParamsProvider(Guid cameraId);
}
