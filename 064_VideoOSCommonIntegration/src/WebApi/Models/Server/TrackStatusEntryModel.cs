using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// The earliest media time of one device track.
    /// </summary>
    public class TrackStatusEntryModel
    {
        public Guid TrackId { get; set; }
        public DateTime MediaTime { get; set; }
    }
}
