/*
 * Media status for one device: a retention time and the media data spans, a sequence that may be
 * null.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class MediaStatusEntryModel
    {
        public Guid DeviceId { get; set; }
        public DateTime MediaRetentionTime { get; set; }
        public IEnumerable<MediaDataEntryModel> MediaDataEntries { get; set; }
    }
}
