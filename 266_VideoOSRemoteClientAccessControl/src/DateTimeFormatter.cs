/*
 * Formats instants for display in the time zone the client has selected: TimeZoneInfo converts
 * each value first, then the current culture's short date, long date or long time pattern is
 * applied.
 */
using System;
using VideoOS.Platform;
namespace VideoOS.RemoteClient.AccessControl
{
    internal static class DateTimeFormatter
    {
        public static string ToShortDate(DateTime dateTime) => TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo).ToShortDateString();
        public static string ToLongDate(DateTime dateTime) => TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo).ToLongDateString();
        public static string ToLongTime(DateTime dateTime) => TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo).ToLongTimeString();
    }
}
