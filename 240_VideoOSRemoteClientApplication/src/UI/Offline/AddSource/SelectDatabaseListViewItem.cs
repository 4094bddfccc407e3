/*
 * Row model for a list of selectable sources, holding their times and signing status plus display
 * strings derived from them. A corrupted entry shows a fixed corrupted-time text for both times
 * instead of formatted dates.
 */
using System;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    internal class SelectDatabaseListViewItem
    {
        public bool IsCorrupted { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public OfflineSourceSigningStatus SigningStatus { get; set; }

        /// <summary>
        /// The long date and long time are joined with a single space, using the current culture's
        /// formats.
        /// </summary>
        public string StartTimeText => IsCorrupted ? Strings.SelectSourceCtrlCorruptedTime : StartTime.ToLongDateString() + " " + StartTime.ToLongTimeString();

        public string EndTimeText => IsCorrupted ? Strings.SelectSourceCtrlCorruptedTime : EndTime.ToLongDateString() + " " + EndTime.ToLongTimeString();

        /// <summary>
        /// Every status other than Signed, including values beyond the two named here, is shown as
        /// not signed.
        /// </summary>
        public string SigningStatusText => SigningStatus switch
        {
            OfflineSourceSigningStatus.NotSigned => Strings.SelectSourceCtrl_NotSigned,
            OfflineSourceSigningStatus.Signed => Strings.SelectSourceCtrl_Signed,
            _ => Strings.SelectSourceCtrl_NotSigned,
        };

        /// <summary>
        /// A new row starts with both times at DateTime.MinValue and the status NotSigned.
        /// </summary>
        public SelectDatabaseListViewItem()
        {
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
            SigningStatus = OfflineSourceSigningStatus.NotSigned;
        }
    }
}
