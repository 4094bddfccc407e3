/*
 * Parses a schedule's XML into frequency and sub-day settings, then computes the run times those
 * settings describe. IsDefined requires both a frequency type and a sub-day type other than
 * Undefined; without them GetNextScheduleTime returns DateTime.MaxValue. GetNextScheduleTime walks
 * forward day by day from the previous time. For each day, IsScheduledDay (and, for monthly
 * schedules, IsScheduledDayOfMonth) checks whether its distance from the creation day fits the
 * interval, and NextTimeOfDay picks that day's first time later than the previous time. The shared
 * _every field holds the interval of whichever frequency was read last.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A recurring schedule read from its XML:
    /// &lt;schedule creationtime="..."&gt;&lt;frequency type="daily|weekly|monthly"&gt;&lt;daily every="n"/&gt; |
    /// &lt;weekly every="n" monday="true" .../&gt; | &lt;monthly type="absoluteday|relativeday" every="n"&gt;&lt;absoluteday day="d"/&gt; |
    /// &lt;relativeday offset="first..last" day="monday..weekendday"/&gt;&lt;/monthly&gt;&lt;/frequency&gt;
    /// &lt;subday type="once|recurring"&gt;&lt;once timeofday="s"/&gt; | &lt;recurring frequency="s" starttimeofday="s" endtimeofday="s"/&gt;&lt;/subday&gt;&lt;/schedule&gt;.
    /// Times of day and the sub-day frequency are seconds; "every n" days, weeks and months count from the
    /// creation time.
    /// </summary>
    public class RecurringSchedule : IRecurringSchedule
    {
        /// <summary>
        /// This bounds the day-by-day search at 366 * 20 = 7320 days, a little over twenty years,
        /// so a schedule whose days never match still ends with DateTime.MaxValue.
        /// </summary>
        private const int MaxDaysSearched = 366 * 20;

        private ScheduleTypes.FrequencyType _frequencyType;
        private readonly ScheduleTypes.DailyInfo _daily = new ScheduleTypes.DailyInfo();
        private readonly ScheduleTypes.WeeklyInfo _weekly = new ScheduleTypes.WeeklyInfo();
        private readonly ScheduleTypes.MonthlyInfo _monthly = new ScheduleTypes.MonthlyInfo();
        private readonly ScheduleTypes.SubdayInfo _subday = new ScheduleTypes.SubdayInfo();
        /// <summary>
        /// This interval, in days, weeks or months, is shared by all three frequency types. It
        /// starts at 1, and any value below 1 makes every lookup return DateTime.MaxValue.
        /// </summary>
        private int _every = 1;

        public RecurringSchedule()
        {
            // The creation time is local now, so a schedule that never reads a creation time
            // counts its intervals from when the object was made.
            CreationTime = DateTime.Now;
        }

        public DateTime CreationTime { get; private set; }

        public bool IsDefined => _frequencyType != ScheduleTypes.FrequencyType.Undefined && _subday.Type != ScheduleTypes.SubdayType.Undefined;

        public void ReadXmlString(string configuration)
        {
            // With a null resolver, DTDs or external entities named in the configuration are not
            // fetched while loading.
            var doc = new XmlDocument { XmlResolver = null };
            // Malformed XML throws XmlException here, before any field has been changed.
            doc.LoadXml(configuration);
            XmlElement schedule = doc.DocumentElement;
            string creation = schedule.GetAttribute(ScheduleXmlConstants.CreationTimeAttributeName);
            // Without the attribute the constructor's time stays. RoundtripKind keeps a trailing Z
            // or offset as a UTC or local Kind instead of dropping it.
            if (!string.IsNullOrEmpty(creation))
                CreationTime = DateTime.Parse(creation, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

            // The element indexer returns the first child element with that name, or null. A
            // missing frequency or subday element therefore leaves the earlier settings as they
            // were.
            var frequency = schedule[ScheduleXmlConstants.FrequencyElementName];
            if (frequency != null)
            {
                _frequencyType = ScheduleTypes.GetFrequencyTypeEnum(frequency.GetAttribute(ScheduleXmlConstants.TypeAttributeName));
                switch (_frequencyType)
                {
                    case ScheduleTypes.FrequencyType.Daily:
                        // The daily interval is stored both in the daily settings and in the
                        // shared _every that IsScheduledDay reads.
                        _daily.Every = _every = Number(frequency[ScheduleXmlConstants.DailyElementName], ScheduleXmlConstants.EveryAttributeName);
                        break;
                    case ScheduleTypes.FrequencyType.Weekly:
                        XmlElement weekly = frequency[ScheduleXmlConstants.WeeklyElementName];
                        // Number runs before the day loop, so a missing weekly element fails here
                        // with FormatException.
                        _weekly.Every = _every = Number(weekly, ScheduleXmlConstants.EveryAttributeName);
                        for (int day = 0; day < 7; day++)
                            _weekly.Days[day] = string.Equals(weekly.GetAttribute(ScheduleTypes.GetDayString(day)), "true", StringComparison.OrdinalIgnoreCase);
                        break;
                    case ScheduleTypes.FrequencyType.Monthly:
                        XmlElement monthly = frequency[ScheduleXmlConstants.MonthlyElementName];
                        // A monthly schedule keeps its interval only in _every. Which day setting
                        // is filled depends on the monthly type read next.
                        _every = Number(monthly, ScheduleXmlConstants.EveryAttributeName);
                        _monthly.Type = ScheduleTypes.GetMonthlyTypeEnum(monthly.GetAttribute(ScheduleXmlConstants.TypeAttributeName));
                        if (_monthly.Type == ScheduleTypes.MonthlyType.AbsoluteDay)
                        {
                            // The day is kept exactly as written; IsScheduledDayOfMonth clamps it
                            // to the month's length when days are tested.
                            _monthly.AbsoluteDay.Day = Number(monthly[ScheduleXmlConstants.AbsoluteDayElementName], ScheduleXmlConstants.DayAttributeName);
                        }
                        else if (_monthly.Type == ScheduleTypes.MonthlyType.RelativeDay)
                        {
                            XmlElement relative = monthly[ScheduleXmlConstants.RelativeDayElementName];
                            _monthly.RelativeDay.Offset = ScheduleTypes.GetMonthlyRelativeOffsetEnum(relative.GetAttribute(ScheduleXmlConstants.OffsetAttributeName));
                            _monthly.RelativeDay.Day = ScheduleTypes.GetMonthlyRelativeDayEnum(relative.GetAttribute(ScheduleXmlConstants.DayAttributeName));
                        }
                        break;
                }
            }

            var subday = schedule[ScheduleXmlConstants.SubDayElementName];
            if (subday != null)
            {
                _subday.Type = ScheduleTypes.GetSubDayTypeEnum(subday.GetAttribute(ScheduleXmlConstants.TypeAttributeName));
                if (_subday.Type == ScheduleTypes.SubdayType.Once)
                {
                    // The time of day is a count of seconds from midnight, so 3600 means 01:00.
                    _subday.Once.TimeOfDay = TimeSpan.FromSeconds(Number(subday[ScheduleXmlConstants.OnceElementName], ScheduleXmlConstants.TimeOfDayAttributeName));
                }
                else if (_subday.Type == ScheduleTypes.SubdayType.Recurring)
                {
                    XmlElement recurring = subday[ScheduleXmlConstants.RecurringElementName];
                    // Frequency, start and end are all in seconds. A frequency of 900 with start
                    // 28800 and end 32400 gives 08:00, 08:15 and so on up to 09:00.
                    _subday.Recurring.Frequency = TimeSpan.FromSeconds(Number(recurring, ScheduleXmlConstants.FrequencyAttributeName));
                    _subday.Recurring.StartTimeOfDay = TimeSpan.FromSeconds(Number(recurring, ScheduleXmlConstants.StartTimeOfDayAttributeName));
                    _subday.Recurring.EndTimeOfDay = TimeSpan.FromSeconds(Number(recurring, ScheduleXmlConstants.EndTimeOfDayAttributeName));
                }
            }
        }

        public DateTime FindFirstScheduleTime()
        {
            // The search starts one tick before the creation time so that a run exactly at the
            // creation time counts, because later checks require a time strictly after
            // previousTime.
            return GetNextScheduleTime(CreationTime.AddTicks(-1));
        }

        /// <summary>
        /// The first scheduled time after <paramref name="previousTime"/>; DateTime.MaxValue when the
        /// schedule is not defined or has no time within twenty years.
        /// </summary>
        public DateTime GetNextScheduleTime(DateTime previousTime)
        {
            // An interval of 0 would make the modulo tests divide by zero, so any interval below 1
            // ends the search at once.
            if (!IsDefined || _every < 1)
                return DateTime.MaxValue;
            // The search starts on the previous time's own day, because that day may still have a
            // later run.
            DateTime day = previousTime.Date;
            // Each step goes through AddDaysAndAccountForDST, and the loop tests at most
            // MaxDaysSearched + 1 days.
            for (int i = 0; i <= MaxDaysSearched; i++, day = ScheduleTypes.AddDaysAndAccountForDST(day, 1))
            {
                if (!IsScheduledDay(day))
                    continue;
                // A scheduled day can still give no time, for example when its only time is
                // already past on the starting day, so the search moves on to later days.
                DateTime next = NextTimeOfDay(day, previousTime);
                if (next != DateTime.MaxValue)
                    return next;
            }
            return DateTime.MaxValue;
        }

        private DateTime NextTimeOfDay(DateTime day, DateTime previousTime)
        {
            if (_subday.Type == ScheduleTypes.SubdayType.Once)
            {
                DateTime time = ScheduleTypes.SetTimeOfDayAndAccountForDST(day, _subday.Once.TimeOfDay);
                // The time must be strictly later, so calling again with the time just returned
                // moves on to the next scheduled day.
                return time > previousTime ? time : DateTime.MaxValue;
            }
            ScheduleTypes.SubdayRecurringInfo recurring = _subday.Recurring;
            // With a step of zero the loop below would never advance, so such a schedule has no
            // times at all.
            if (recurring.Frequency <= TimeSpan.Zero)
                return DateTime.MaxValue;
            // When the window crosses midnight, the end is pushed one day later. A start of 22:00
            // and an end of 02:00 become offsets 22:00 to 26:00, so the runs continue into the
            // next morning but still belong to the starting day.
            TimeSpan end = recurring.IsMidnightCrossed() ? recurring.EndTimeOfDay + TimeSpan.FromDays(1) : recurring.EndTimeOfDay;
            // The end is inclusive. A start of 08:00, a step of 15 minutes and an end of 09:00
            // give five times, the last at 09:00.
            for (TimeSpan offset = recurring.StartTimeOfDay; offset <= end; offset += recurring.Frequency)
            {
                DateTime time = day + offset;
                if (time > previousTime)
                    return time;
            }
            return DateTime.MaxValue;
        }

        private bool IsScheduledDay(DateTime day)
        {
            // Intervals count from midnight of the creation day, so the creation time of day has
            // no effect on which days qualify.
            DateTime start = CreationTime.Date;
            switch (_frequencyType)
            {
                case ScheduleTypes.FrequencyType.Daily:
                    // With an interval of 3, the creation day and the days 3, 6, 9 and so on after
                    // it qualify. Days before creation give a negative count and are rejected.
                    return (day - start).Days >= 0 && (day - start).Days % _every == 0;
                case ScheduleTypes.FrequencyType.Weekly:
                    // This steps back by GetWeekDay(start) days to day 0 of the creation week, so
                    // whole weeks are counted from that week's start rather than from the creation
                    // day.
                    DateTime startWeek = start.AddDays(-ScheduleTypes.GetWeekDay(start));
                    // Weeks are counted by integer division. With an interval of 2, days 0 to 6
                    // after the week start are week 0 and run, and days 7 to 13 are week 1 and are
                    // skipped.
                    int weeks = (day - startWeek).Days / 7;
                    return weeks >= 0 && weeks % _every == 0 && _weekly.Days[ScheduleTypes.GetWeekDay(day)];
                case ScheduleTypes.FrequencyType.Monthly:
                    // This counts calendar months apart and ignores the day. A schedule created in
                    // November and a day in February of the next year give 12 + 2 - 11 = 3, which
                    // qualifies when the interval is 1 or 3.
                    int months = (day.Year - start.Year) * 12 + day.Month - start.Month;
                    return months >= 0 && months % _every == 0 && IsScheduledDayOfMonth(day);
                default:
                    return false;
            }
        }

        private bool IsScheduledDayOfMonth(DateTime day)
        {
            int daysInMonth = DateTime.DaysInMonth(day.Year, day.Month);
            if (_monthly.Type == ScheduleTypes.MonthlyType.AbsoluteDay)
                return day.Day == Math.Min(_monthly.AbsoluteDay.Day, daysInMonth);
            if (_monthly.Type != ScheduleTypes.MonthlyType.RelativeDay)
                return false;

            ScheduleTypes.MonthlyRelativeDay relativeDay = _monthly.RelativeDay.Day;
            // The day must first be of the requested kind, as IsDayOfType judges it. The counts
            // below then rank it among the days of that kind in its month.
            if (!ScheduleTypes.IsDayOfType(ScheduleTypes.GetWeekDay(day), relativeDay))
                return false;
            // The two counters hold how many days of the same kind come earlier and later in the
            // month. The third Monday is the Monday with two Mondays before it, and the last is
            // the one with none after it.
            int before = 0, after = 0;
            for (int d = 1; d < day.Day; d++)
            {
                if (ScheduleTypes.IsDayOfType(ScheduleTypes.GetWeekDay(new DateTime(day.Year, day.Month, d)), relativeDay))
                    before++;
            }
            for (int d = day.Day + 1; d <= daysInMonth; d++)
            {
                if (ScheduleTypes.IsDayOfType(ScheduleTypes.GetWeekDay(new DateTime(day.Year, day.Month, d)), relativeDay))
                    after++;
            }
            switch (_monthly.RelativeDay.Offset)
            {
                case ScheduleTypes.MonthlyRelativeOffset.First: return before == 0;
                case ScheduleTypes.MonthlyRelativeOffset.Second: return before == 1;
                case ScheduleTypes.MonthlyRelativeOffset.Third: return before == 2;
                case ScheduleTypes.MonthlyRelativeOffset.Fourth: return before == 3;
                // Last uses the count of later days, so it matches whether the month has four or
                // five days of that kind.
                case ScheduleTypes.MonthlyRelativeOffset.Last: return after == 0;
                default: return false;
            }
        }

        /// <summary>
        /// This reads a required integer. A missing element throws FormatException naming the
        /// attribute. A missing or non-numeric attribute also ends in FormatException from
        /// int.Parse, because GetAttribute returns an empty string for it.
        /// </summary>
        private static int Number(XmlElement element, string attribute)
        {
            if (element == null)
                throw new FormatException("The schedule lacks the element that holds " + attribute + ".");
            return int.Parse(element.GetAttribute(attribute), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
