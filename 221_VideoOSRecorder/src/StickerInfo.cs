using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A sticker (evidence lock) on one device's table of the media database, as
    /// <see cref="IMediaDb.ListStickers"/> lists it: its group (the evidence lock id), the table
    /// (device id), headline, the locked span, its expiry and who added it.
    /// </summary>
    internal sealed class StickerInfo
    {
        public string Group { get; set; }

        public string TableName { get; set; }

        public string Headline { get; set; }

        public DateTime BeginTimestamp { get; set; }

        public DateTime EndTimestamp { get; set; }

        public DateTime ExpiryTimestamp { get; set; }

        public string AddedBy { get; set; }
    }
}
