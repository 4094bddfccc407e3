/*
 * Holds one export's data as plain settable properties implementing IExportEntry: its state and
 * parameters, when it was queued and completed, the user who asked for it, and the output file
 * with its size and thumbnails. No property has logic or any default beyond its type's own, so
 * callers fill and read every value directly.
 */
#region

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class ExportEntryImplementer : IExportEntry
    {
        public int State { get; set; }
        public ExportParams Params { get; set; }
        public DateTime QueuedOnUTC { get; set; }
        public DateTime CompletedOnUTC { get; set; }
        public string CameraName { get; set; }

        public string Username { get; set; }
        public string UserHash { get; set; }
        public string UserFullHash { get; set; }
        public bool UserAd { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string Password { get; set; }
        public long SizeBytes { get; set; }
        public string ThumbsName { get; set; }

        /// <summary>
        /// The Obsolete attribute makes each use of ExportLink raise a compiler warning, but the
        /// property still stores and returns a value like the others.
        /// </summary>
        [Obsolete("This property is no longer used. Use CreateExportDownloadLink to generate a link for the export")]
        public string ExportLink { get; set; }

        public string ThumbnailLink { get; set; }

        public string HashR { get; set; }
        public string HashU { get; set; }
        public string UserSid { get; set; }
        public string FullUserName { get; set; }
        public ExportInitType ExportInitType { get; set; }
        public Guid ProcessingServerId {get; set;}
    }
}
