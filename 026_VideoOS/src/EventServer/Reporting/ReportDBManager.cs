using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.DB.ReportDBHandlers;
using IAlarmClient = VideoOS.EventServer.Alarms.RestApi.Client.IClient;

namespace VideoOS.EventServer.Reporting
{
    /// <summary>
    /// Reads the local server's alarm reports from the report handlers, in the layout of the report
    /// retriever: entry 0 and the last entry are its boundary points, entries 1 to N the buckets,
    /// the last of them the one that holds the report's floored start time. The bucket count per
    /// interval is this tree's own choice derived from that layout (nothing else in the tree gives
    /// it): hourly buckets up to a day, daily buckets up to 31 days, months beyond (at most 11).
    /// </summary>
    public class ReportDBManager
    {
        private const int MinutesPerDay = 24 * 60;
        private const int MinutesPerMonth = 31 * MinutesPerDay;
        private const int MaxMonths = 11;
        /// <summary>
        /// The most buckets a response time report gets (this tree's own choice).
        /// </summary>
        private const int MaxResponseTimeSteps = 60;

        private readonly IAlarmClient _alarmClient;

        public ReportDBManager(IAlarmClient alarmClient)
        {
            _alarmClient = alarmClient;
        }

        /// <summary>
        /// Counts per item (state, priority, category, reason code or site) and bucket over the
        /// interval (minutes) that ends with the bucket of localTime. The states, priorities and
        /// categories of the alarm configuration are listed even where no alarm has them.
        /// Null for an unknown report type.
        /// </summary>
        public Dictionary<string, int[]> ReportDateTime(DateTime localTime, TimeZoneInfo timeZone, string reportType, int interval,
            string userId, bool isAdmin, IEnumerable<string> userAcIds)
        {
            DateTime start = ReportRetriever.FloorStartTime(localTime, interval);
            DateTime from;
            DateTime to;
            int count;
            int sampleRate;
            SampleType sampleType;
            if (interval > MinutesPerMonth)
            {
                count = Math.Min(interval / MinutesPerMonth, MaxMonths);
                from = start.AddMonths(-count);
                to = start.AddMonths(1);
                // One month a sample.
                sampleRate = 1;
                sampleType = SampleType.Month;
            }
            else
            {
                sampleRate = interval > MinutesPerDay ? MinutesPerDay : Math.Min(60, interval);
                count = interval / sampleRate;
                from = start.AddMinutes(-sampleRate * count);
                to = start.AddMinutes(sampleRate);
                sampleType = SampleType.Minute;
            }

            var predefinedItems = new Dictionary<string, int[]>();
            foreach (var item in GetConfiguredItems(reportType))
            {
                predefinedItems[string.Format(CultureInfo.InvariantCulture, "{0}, {1}", item.Key, item.Value)] = new int[count + 2];
            }

            return ReportAlarmPropertyHandler.Report(reportType, userId, isAdmin, userAcIds,
                TimeZoneInfo.ConvertTimeToUtc(from, timeZone), TimeZoneInfo.ConvertTimeToUtc(to, timeZone),
                sampleRate, sampleType, count + 2, predefinedItems);
        }

        /// <summary>
        /// How long the alarms of the interval (minutes) up to localTime stayed in progress and took
        /// to close: counts per step of stepSize seconds, under the in-progress and closed columns.
        /// </summary>
        public static Dictionary<string, int[]> ReportResponseTime(DateTime localTime, TimeZoneInfo timeZone, string reportType, int interval,
            int stepSize, string userId, bool isAdmin, IEnumerable<string> userAcIds)
        {
            DateTime to = TimeZoneInfo.ConvertTimeToUtc(localTime, timeZone);
            DateTime from = to.AddMinutes(-interval);
            int count = Math.Max(1, Math.Min(interval * 60 / stepSize, MaxResponseTimeSteps));
            return new Dictionary<string, int[]>
            {
                { ReportConstants.ReportStateInProgress.ToString(), ReportAlarmOperationTimeHandler.Report("In progress", from, to, userId, isAdmin, userAcIds, stepSize, count) },
                { ReportConstants.ReportStateClosed.ToString(), ReportAlarmOperationTimeHandler.Report("Closed", from, to, userId, isAdmin, userAcIds, stepSize, count) }
            };
        }

        /// <summary>
        /// Level and name of the configured states, priorities or categories, as the report's
        /// stored procedures name them; none for other report types.
        /// </summary>
        private IEnumerable<KeyValuePair<int, string>> GetConfiguredItems(string reportType)
        {
            switch (reportType)
            {
                case "State":
                    return _alarmClient.AlarmStates_GetAsync().ConfigureAwait(false).GetAwaiter().GetResult().Array
                        .Select(x => new KeyValuePair<int, string>(x.Level, x.Name));
                case "Priority":
                    return _alarmClient.AlarmPriorities_GetAsync().ConfigureAwait(false).GetAwaiter().GetResult().Array
                        .Select(x => new KeyValuePair<int, string>(x.Level, x.Name));
                case "Category":
                    return _alarmClient.AlarmCategories_GetAsync().ConfigureAwait(false).GetAwaiter().GetResult().Array
                        .Select(x => new KeyValuePair<int, string>(x.Level, x.Name));
                default:
                    return Enumerable.Empty<KeyValuePair<int, string>>();
            }
        }
    }
}
