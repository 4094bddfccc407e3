/*
 * Declares a read-only view of one export job. It covers the parameters, state, queue and
 * completion times, the user identity fields, the output file and its links, and the processing
 * server.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// One export job as the server keeps it; Export and SerializableExport copy it to the wire.
    /// </summary>
    public interface IExportEntry
    {
        ExportParams Params { get; }
        /// <summary>
        /// A plain int rather than an enum, so the meaning of each value is set by the code that
        /// writes it.
        /// </summary>
        int State { get; }
        DateTime QueuedOnUTC { get; }
        DateTime CompletedOnUTC { get; }
        string CameraName { get; }
        string Username { get; }
        string UserHash { get; }
        string UserFullHash { get; }
        bool UserAd { get; }
        string FilePath { get; }
        string FileName { get; }
        string Password { get; }
        string ThumbsName { get; }
        long SizeBytes { get; }
        string ExportLink { get; }
        string ThumbnailLink { get; }
        string HashR { get; }
        string HashU { get; }
        string UserSid { get; }
        string FullUserName { get; }
        ExportInitType ExportInitType { get; }
        Guid ProcessingServerId { get; }
    }
}
