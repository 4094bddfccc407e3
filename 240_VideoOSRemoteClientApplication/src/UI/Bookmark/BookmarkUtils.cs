using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.Data;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Bookmark.resources;
using VideoOS.UI.Util;
using VideoOS.Utilities;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    internal class BookmarkUtils
    {
        /// <summary>
        /// Replaces the first UTC time stamp found in the text with the time formatted in the given time zone
        /// </summary>
        /// <param name="text">Text that may contain a UTC time stamp</param>
        /// <param name="timeZone">Time zone to format the time stamp in</param>
        public static string FormatUtcTimeInString(string text, TimeZoneInfo timeZone)
        {
            // Null and empty text are returned unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Matches month/day/year with a four-digit year and a 24-hour style time, with no
            // seconds fraction or zone suffix; a day-first stamp such as 25/12/2023 fails the
            // month group and is left unchanged.
            var utcTimeRegex = new Regex("([0]{0,1}[1-9]|1[012])\\/([1-9]|([012][0-9])|(3[01]))\\/\\d\\d\\d\\d [012]{0,1}[0-9]:[0-5][0-9]:[0-5][0-9]");
            var match = utcTimeRegex.Match(text);
            DateTime utcTime;
            // AssumeUniversal makes the parsed value refer to UTC, so the conversion to the target
            // zone starts from the right instant; a matched but impossible date fails TryParse and
            // the text is returned as is.
            if (match.Success && DateTime.TryParse(match.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out utcTime))
            {
                // Replace swaps every occurrence of the matched string, not only the first, so
                // repeated identical stamps all change.
                text = text.Replace(match.Value, VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, utcTime));
            }
            return text;
        }
    }

    /// <summary>
    /// Contains an Camera id and a Bookmark to pass to the Bookmark Edit dialog
    /// </summary>
    public struct EditBookmarkStruct
    {
        public Guid CameraId;
        public Platform.Data.Bookmark Bookmark;

        /// <summary>
        /// Initializes a new instance of the EditBookmarkStruct
        /// </summary>
        /// <param name="cameraId">Camera id of the Bookmark</param>
        /// <param name="bookmark">Bookmark to edit</param>
        public EditBookmarkStruct(Guid cameraId, Platform.Data.Bookmark bookmark)
        {
            CameraId = cameraId;
            Bookmark = bookmark;
        }
    }
}
