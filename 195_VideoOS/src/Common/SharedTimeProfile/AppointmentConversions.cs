/*
 * Converts recurring time-profile schedules between three forms: the XML that CalendarInfo saves
 * and loads, the data-contract XML of AppointmentDefinitions, and the in-memory CalendarInfo
 * model. Going inbound, ConvertToCalendarInfo(string) loads calendar XML, and
 * ConvertToAppointments(CalendarInfo) copies each appointment, its recurrence root and any
 * variance into definition objects. Going outbound, ConvertToCalendarInfo(AppointmentDefinitions)
 * rebuilds a calendar and applies each variance to the occurrences of its recurrence, and
 * Serialize saves that calendar as XML. When attaching a recurrence shifts its RangeStartDate,
 * FixRecurrenceStartTime round-trips the calendar through an XmlDocument to put back the requested
 * date. Paired private helpers map each enum between the two models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Common.SharedTimeProfile.AppointmentCalendar;

using VideoOS.Management.Common;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Converts between formats
    /// </summary>
    public static class AppointmentConversions
    {
        /// <summary>
        /// Convert from the Infragistics format(XML) to generic AppointmentDefinitions object
        /// </summary>
        /// <param name="infragisticsXml">XML from Infragistics</param>
        /// <returns>generic AppointmentDefinitions object</returns>
        /// <exception cref="TimeProfileConversionException">
        /// When input cannot be converted to an Appointment object
        /// </exception>
        public static string ConvertFromInfragistics(string infragisticsXml)
        {
            // This runs before the try block. Empty input therefore surfaces as
            // ArgumentNullException, and load errors from ConvertToCalendarInfo(string) surface
            // unwrapped, not as TimeProfileConversionException.
            AppointmentDefinitions appointments = ConvertToAppointments(infragisticsXml);
            string result = "";
            // This is captured up front so the trace message in the catch block can name the type
            // that failed to serialize.
            string typeName = appointments.GetType().AssemblyQualifiedName;
            StringBuilder stringBuilder = new StringBuilder();
            // The writer appends into stringBuilder, which is where the result is read from below.
            var stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture); // add CultureInfo.InvariantCulture for Danish
            try
            {
                using (var xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    // From here on the XmlTextWriter owns the StringWriter and closes it when the
                    // using block ends. Clearing the local keeps the finally block from disposing
                    // it a second time. The local is still set only if constructing the
                    // XmlTextWriter throws, and in that case finally disposes it.
                    stringWriter = null;
                    System.Runtime.Serialization.DataContractSerializer dcs = new System.Runtime.Serialization.DataContractSerializer(appointments.GetType());
                    dcs.WriteObject(xmlTextWriter, appointments);
                    result = stringBuilder.ToString();
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(
                    "ExternalMessage.Serialize, Unable to serialize class:" + typeName +
                    ", Exception:" + exception.Message);
                // Every failure inside the try block is traced, then rethrown with the original
                // exception as the inner exception.
                throw new TimeProfileConversionException("Unable to convert from Infragistics to explicit classes", exception);
            }
            finally
            {
                if (stringWriter != null)
                {
                    stringWriter.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Convert from the generic explicit structure to an XML, containing  AppointmentDefinitions object
        /// </summary>
        /// <param name="explicitXml"></param>
        /// <returns></returns>
        /// <exception cref="TimeProfileConversionException">
        /// When input cannot be converted to an Appointment object
        /// </exception>
        public static string ConvertToInfragistics(string explicitXml)
        {
            // Null or empty input returns this empty string directly; no exception is thrown for
            // it.
            string infragisticsXml = "";
            if (!string.IsNullOrEmpty(explicitXml))
            {
                StringReader stringReader = null;
                try
                {
                    stringReader = new StringReader(explicitXml);
                    var xmlReader = new XmlTextReader(stringReader);
                    // With DTD processing prohibited, a document that declares a DTD fails to
                    // read, and that failure lands in the catch block below.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    System.Runtime.Serialization.DataContractSerializer dcs =
                        new System.Runtime.Serialization.DataContractSerializer(typeof(AppointmentDefinitions));
                    // If this yields null, Serialize reaches the null check in
                    // ConvertToCalendarInfo(AppointmentDefinitions). Its ArgumentNullException is
                    // then wrapped by the catch block below.
                    AppointmentDefinitions appointments = dcs.ReadObject(xmlReader) as AppointmentDefinitions;
                    xmlReader.Close();
                    // After the reader is closed, the local is cleared so finally skips it. If
                    // reading fails, the local is still set and finally closes it.
                    stringReader = null;
                    // The parsed definitions are rebuilt into a calendar, with variances applied
                    // and range dates repaired, and then saved as calendar XML.
                    return Serialize(appointments);
                }
                catch (Exception exception)
                {
                    System.Diagnostics.Trace.WriteLine(
                        "ExtenalMessage.Deserialize: Unable to deserialize TimeProfileDefinition, Exception:" +
                        exception.Message);
                    // Failures from parsing and from the rebuild both surface as this exception.
                    // That includes the ArgumentException that Update raises for a variance with
                    // no matching occurrence.
                    throw new TimeProfileConversionException(
                        "Unable to convert from explicit TimeProfile xml to Infragistics", exception);
                }
                finally
                {
                    if (stringReader != null)
                    {
                        stringReader.Close();
                    }
                }
            }
            return infragisticsXml;
        }

        /// <summary>
        /// Convert from an XML, containing an Infragistics AppointmentDefinitions structure to
        /// <see cref="CalendarInfo"/> class.
        /// </summary>
        ///
        /// <param name="definitionXml">XML, containing an serialized Infragistics AppointmentDefinitions class</param>
        /// <returns>AppointmentDefinitions object</returns>
        internal static CalendarInfo ConvertToCalendarInfo(string definitionXml)
        {
            // Null and empty strings are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(definitionXml))
            {
                throw new ArgumentNullException("definitionXml");
            }

            // Create Infragistics calendar
            CalendarInfo calendarInfo = new CalendarInfo();
            calendarInfo.AllowRecurringAppointments = true;

            // remove for example -09:00 timezone info, because the infragistics only parses Z (UTC) char without syntax error
            // Example, the following datetime gives syntax error: (-09:00)
            // <StartDate xmlns="VideoOS_Release_2016_R2">2017-11-01T04:16:17.0000000-09:00</StartDate>
            string tempXml = Regex.Replace(definitionXml, @"0000000(\u002B|-)(\d{2})\u003A(\d{2})", "0000000");

            // The pattern matches an offset only when it directly follows a seven-digit fraction
            // of all zeros. For example, 04:16:17.0000000-09:00 becomes 04:16:17.0000000. A
            // trailing Z, or an offset after a nonzero fraction, is left as it is. The clock
            // reading is kept while its offset is dropped.
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(tempXml)))
            {
                // Every category is loaded from the UTF-8 bytes of the edited text. The stream is
                // disposed once the populated calendar is returned.
                calendarInfo.LoadFromXml(memoryStream, CalendarInfoCategories.All);
                return calendarInfo;
            }
        }

        /// <summary>
        /// Convert from an XML, containing an Infragistics AppointmentDefinitions structure to
        /// generic <see cref="AppointmentDefinitions"/> class.
        /// </summary>
        /// <param name="definitionXml">XML, containing an serialized Infragistics AppointmentDefinitions class</param>
        /// <returns>AppointmentDefinitions object</returns>
        public static AppointmentDefinitions ConvertToAppointments(string definitionXml)
        {
            // Empty input is rejected here, outside the TimeProfileConversionException wrapping
            // that the CalendarInfo overload applies.
            if (string.IsNullOrEmpty(definitionXml))
            {
                throw new ArgumentNullException("definitionXml");
            }
            // This works in two steps: parse the XML into a CalendarInfo, then copy its
            // appointments into definition objects.
            return ConvertToAppointments(ConvertToCalendarInfo(definitionXml));
        }

        /// <summary>
        /// Convert from an <see cref="CalendarInfo" /> instance
        /// </summary>
        /// <param name="calendarInfo">Input</param>
        /// <returns>AppointmentDefinitions instance</returns>
        /// <exception cref="TimeProfileConversionException">
        /// When input cannot be converted to an Appointment object
        /// </exception>
        internal static AppointmentDefinitions ConvertToAppointments(CalendarInfo calendarInfo)
        {
            if (calendarInfo == null)
            {
                throw new ArgumentNullException("calendarInfo");
            }

            // Anything thrown while mapping is wrapped as TimeProfileConversionException, for
            // example an enum value that a switch helper rejects.
            try
            {
                AppointmentDefinitions hourAppointments = new AppointmentDefinitions();
                // Each appointment in the calendar becomes one AppointmentDefinition, in the
                // calendar's order. That covers plain appointments, recurrence roots and variances
                // alike.
                foreach (Appointment appointment in calendarInfo.Appointments)
                {
                    AppointmentRecurrenceDefinition appointmentRecurrence = null;
                    // Only roots carry a Recurrence. The recurrence's Id is stored as
                    // RecurrenceId, and variances refer back to the root through that value.
                    if (appointment.IsRecurringAppointmentRoot)
                    {
                        AppointmentRecurrence recurrence = appointment.Recurrence;
                        // Frequency, day-in-month occurrence, pattern type and range limit go
                        // through the mapping helpers; pattern type and range limit throw on
                        // values those helpers do not list. The days of week are copied as their
                        // underlying integer.
                        appointmentRecurrence = new AppointmentRecurrenceDefinition
                        {
                            RecurrenceId = recurrence.Id,
                            PatternDayOfMonth = recurrence.PatternDayOfMonth,
                            PatternMonthOfYear = recurrence.PatternMonthOfYear,
                            PatternDaysOfWeek = ConvertToInt(recurrence.PatternDaysOfWeek),
                            PatternOccurrenceOfDayInMonth = ConvertFromDayInMonth(recurrence.PatternOccurrenceOfDayInMonth),
                            PatternFrequency = ConvertfromFrequency(recurrence.PatternFrequency),
                            PatternInterval = recurrence.PatternInterval,
                            PatternType = ConvertToPatternType(recurrence.PatternType),
                            RangeStartDate = recurrence.RangeStartDate,
                            RangeEndDate = recurrence.RangeEndDate,
                            RangeLimit = ConvertToRangeLimit(recurrence.RangeLimit),
                            RangeMaxOccurrences = recurrence.RangeMaxOccurrences,
                            OccurrenceDuration = recurrence.OccurrenceDuration,
                            OccurrenceStartTime = recurrence.OccurrenceStartTime,
                            Description = recurrence.Description
                        };
                    }

                    VarianceDefinition variance = null;
                    // A variance is an appointment whose RecurrenceId is not Guid.Empty. Its
                    // OriginalStartDateTime tells which occurrence of that recurrence it replaces.
                    if (appointment.IsVariance)
                    {
                        variance = new VarianceDefinition
                        {
                            RecurrenceId = appointment.RecurrenceId,
                            Subject = appointment.Subject,
                            StartDate = appointment.StartDateTime,
                            EndDate = appointment.EndDateTime,
                            OriginalStartDate = appointment.OriginalStartDateTime
                        };
                    }

                    // A variance's subject and times appear both at the top level and inside its
                    // VarianceDefinition. The reverse conversion finds the occurrence to change
                    // through OriginalStartDate.
                    hourAppointments.Appointments.Add(new AppointmentDefinition
                    {
                        AllDayEvent = appointment.AllDayEvent,
                        Subject = appointment.Subject,
                        StartDateTime = appointment.StartDateTime,
                        EndDateTime = appointment.EndDateTime,
                        AppointmentRecurrence = appointmentRecurrence,
                        Variance = variance
                    });
                }
                return hourAppointments;
            }

            catch (Exception exception)
            {
                throw new TimeProfileConversionException("Unable to get information out of Infragistics classes", exception);
            }
        }

        /// <summary>
        /// Convert from the generic AppointmentDefinitions class to Infragistics calendar.
        /// </summary>
        /// <param name="appointments">Input</param>
        /// <returns>Infragistics calendar instance</returns>
        internal static CalendarInfo ConvertToCalendarInfo(AppointmentDefinitions appointments)
        {
            if (appointments == null)
            {
                throw new ArgumentNullException("appointments");
            }

            // Create Infragistics calendar
            CalendarInfo calendarInfo = new CalendarInfo();
            calendarInfo.AllowRecurringAppointments = true;
            calendarInfo.AllowAllDayEvents = true; // here we just set the default (old clients that do not set the AllowAllDayEvents will get default = true)


            // Create Infragistics AppointmentRecurrences
            Dictionary<Guid, AppointmentCalendar.AppointmentRecurrence> recurrences =
                new Dictionary<Guid, AppointmentCalendar.AppointmentRecurrence>();

            // Create Infragistics Appointments
            HashSet<Guid> recurToFix = new HashSet<Guid>();
            // Order matters here. A variance is applied only if its recurrence root appeared
            // earlier in the list, because the lookup below reads the dictionary filled so far. A
            // variance listed before its root is dropped without an error.
            foreach (AppointmentDefinition appointment in appointments.Appointments)
            {
                AppointmentCalendar.Appointment instance;
                // Each definition gets an Appointment instance, but for a variance it is only
                // scratch; the else branch below is the only place an instance is added to the
                // calendar.
                instance = new AppointmentCalendar.Appointment(appointment.StartDateTime, appointment.EndDateTime);
                instance.Subject = appointment.Subject;
                instance.AllDayEvent = appointment.AllDayEvent;

                if (appointment.AppointmentRecurrence != null)
                {
                    AppointmentCalendar.AppointmentRecurrence recurrence = null;
                    recurrence = new AppointmentCalendar.AppointmentRecurrence();
                    // Entries are keyed by the definition's RecurrenceId, and a second root with
                    // the same id makes Dictionary.Add throw ArgumentException. The key keeps the
                    // original id even if the id is reassigned below, so variances written against
                    // that id still match.
                    recurrences.Add(appointment.AppointmentRecurrence.RecurrenceId, recurrence);
                    recurrence.OccurrenceStartTime = appointment.AppointmentRecurrence.OccurrenceStartTime;
                    recurrence.OccurrenceDuration = appointment.AppointmentRecurrence.OccurrenceDuration;
                    recurrence.PatternDayOfMonth = appointment.AppointmentRecurrence.PatternDayOfMonth;
                    recurrence.PatternMonthOfYear = appointment.AppointmentRecurrence.PatternMonthOfYear;
                    // The integer is cast straight back to the enum, so any int value passes
                    // through unchecked.
                    recurrence.PatternDaysOfWeek = ConvertToDaysOfWeek(appointment.AppointmentRecurrence.PatternDaysOfWeek);
                    recurrence.PatternOccurrenceOfDayInMonth = ConvertToDayInMonth(appointment.AppointmentRecurrence.PatternOccurrenceOfDayInMonth);
                    // An unrecognised frequency falls back to Daily here instead of throwing.
                    recurrence.PatternFrequency = ConvertToFrequency(appointment.AppointmentRecurrence.PatternFrequency);
                    recurrence.PatternInterval = appointment.AppointmentRecurrence.PatternInterval;
                    recurrence.PatternType = ConvertFromPatternType(appointment.AppointmentRecurrence.PatternType);
                    recurrence.RangeLimit = ConvertFromRangeLimit(appointment.AppointmentRecurrence.RangeLimit);
                    recurrence.RangeMaxOccurrences = appointment.AppointmentRecurrence.RangeMaxOccurrences;
                    recurrence.RangeStartDate = appointment.AppointmentRecurrence.RangeStartDate;
                    recurrence.RangeEndDate = appointment.AppointmentRecurrence.RangeEndDate;
                    instance.Recurrence = recurrence;
                    // the following line will change RangeStartDate on some recurrancies
                    // therefore fix these manually
                    // Problem observed on all appointments, typical starting time changed from 09:00 to 09:57
                    // Other appointments starting on 06:00 were not changed. Based on this it looks like the issue is related to clock changes
                    if (recurrence.RangeStartDate != appointment.AppointmentRecurrence.RangeStartDate)
                    {
                        // Ids recorded here are matched later, in FixRecurrenceStartTime, against
                        // the Id read back from the saved calendar XML.
                        recurToFix.Add(recurrence.Id);
                        // This writes the calendar's recurrence Id into the caller's definition
                        // object, which is therefore changed by this call. FixRecurrenceStartTime
                        // relies on it to find the RangeStartDate that was asked for under that
                        // Id.
                        appointment.AppointmentRecurrence.RecurrenceId = recurrence.Id;
                    }
                }

                if (appointment.Variance != null)
                {
                    AppointmentCalendar.AppointmentRecurrence recurrence;
                    if (recurrences.TryGetValue(
                        appointment.Variance.RecurrenceId, // RecurrenceId of the Variance equals to Id of the Recurrence
                        out recurrence))
                    {
                        // Update changes the matching occurrences inside the stored recurrence.
                        // The variance itself never becomes a separate calendar appointment.
                        Update(recurrence, appointment.Variance.OriginalStartDate,
                            appointment.Variance.StartDate, appointment.Variance.EndDate, appointment.Variance.Subject);
                    }
                }
                else
                {
                    // The calendar therefore holds one-off appointments and recurrence roots, but
                    // no variances.
                    calendarInfo.Appointments.Add(instance);
                }
            }
            if (recurToFix.Count > 0)
            {
                // This branch is taken only when at least one RangeStartDate moved. The calendar
                // returned is a new instance, and the one built above is discarded.
                return FixRecurrenceStartTime(recurToFix, calendarInfo, appointments);
            }
            return calendarInfo;
        }

        /// <summary>
        /// Saves the calendar as XML and rewrites the RangeStartDate element of each listed
        /// recurrence to the value in the matching definition. It then loads the edited XML into a
        /// fresh calendar with recurring and all-day appointments enabled.
        /// </summary>
        private static CalendarInfo FixRecurrenceStartTime(HashSet<Guid> recurToFix, CalendarInfo calendarInput, AppointmentDefinitions appointments)
        {
            var xmlStream = new MemoryStream();
            calendarInput.SaveAsXml(xmlStream, CalendarInfoCategories.All);
            // The bytes are decoded as UTF-8, the same encoding used when the edited text is
            // turned back into a stream below.
            string xmlString = Encoding.UTF8.GetString(xmlStream.ToArray());

            var modDoc = new XmlDocument();
            modDoc.LoadXml(xmlString);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(modDoc.NameTable);
            nsmgr.AddNamespace("SOAP-ENV", "http://schemas.xmlsoap.org/soap/envelope/");
            // These prefixes must match the namespaces the saved XML uses for the envelope and the
            // recurrence elements. Otherwise SelectSingleNode returns null and the next line
            // throws.
            nsmgr.AddNamespace("a1", "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinSchedule/Infragistics2.Win.UltraWinSchedule.v10.2");

            // The recurrence objects are looked for as direct children of the envelope body.
            XmlNode bnode = modDoc.SelectSingleNode("SOAP-ENV:Envelope", nsmgr).SelectSingleNode("SOAP-ENV:Body", nsmgr);
            XmlNodeList nodes = bnode.SelectNodes("a1:AppointmentRecurrence", nsmgr);
            foreach (XmlNode node in nodes)
            {
                // The saved Id is not Guid text; it is split over eleven numeric child elements,
                // which FetchGuid puts back together.
                var newGuid = FetchGuid(node["Id"]);
                if (recurToFix.Contains(newGuid))
                {
                    var rangeStartDateNode = node["RangeStartDate"];
                    // This is a linear search over all definitions, and the first root whose
                    // RecurrenceId equals the Id supplies the date.
                    foreach (var appo in appointments.Appointments)
                    {
                        if (appo.AppointmentRecurrence != null)
                        {
                            if (appo.AppointmentRecurrence.RecurrenceId == newGuid)
                            {
                                // The date is written to the second, followed by seven literal
                                // zeros and then the offset. Any sub-second part of RangeStartDate
                                // is therefore lost.
                                var newDate = appo.AppointmentRecurrence.RangeStartDate.ToString("yyyy-MM-ddTHH:mm:ss.0000000zzzzz", CultureInfo.InvariantCulture);
                                rangeStartDateNode.InnerText = newDate;
                                break;
                            }
                        }
                    }
                }
            }
            // An Id in recurToFix with no matching definition leaves its element unchanged.
            var updatedXml = modDoc.OuterXml;
            // The caller's calendar is replaced by this one, so its flags are set again before
            // loading.
            var updatedCalendarInfo = new CalendarInfo();
            updatedCalendarInfo.AllowRecurringAppointments = true;
            updatedCalendarInfo.AllowAllDayEvents = true;
            updatedCalendarInfo.FirstDayOfWeek = FirstDayOfWeek.Default;

            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(updatedXml)))
            {
                // All categories are loaded from the edited XML, so appointments and recurrences
                // both come back.
                updatedCalendarInfo.LoadFromXml(memoryStream, CalendarInfoCategories.All);
            }

            return updatedCalendarInfo;
        }

        /// <summary>
        /// The children _a to _k hold the Guid constructor's fields in order: one 32-bit value, two
        /// 16-bit values and eight bytes. Each is read as a signed int and cast. For example, _a =
        /// -1 becomes 0xFFFFFFFF, and _b = 65535 becomes 0xFFFF.
        /// </summary>
        private static Guid FetchGuid(XmlNode node)
        {
            int a = GetInt(node, "_a");
            int b = GetInt(node, "_b");
            int c = GetInt(node, "_c");
            int d = GetInt(node, "_d");
            int e = GetInt(node, "_e");
            int f = GetInt(node, "_f");
            int g = GetInt(node, "_g");
            int h = GetInt(node, "_h");
            int i = GetInt(node, "_i");
            int j = GetInt(node, "_j");
            int k = GetInt(node, "_k");
            return new Guid((uint)a, (ushort)b, (ushort)c, (byte)d, (byte)e, (byte)f, (byte)g, (byte)h, (byte)i, (byte)j, (byte)k);
        }

        private static int GetInt(XmlNode node, string subnodeName)
        {
            // A missing child element makes the indexer return null, and this line then throws.
            // Text that is not an integer makes Int32.Parse throw FormatException.
            int a = Int32.Parse((node[subnodeName]).InnerText, CultureInfo.InvariantCulture);
            return a;
        }

        /// <summary>
        /// A variance can change start, end or description or subject for a specific recurring event.
        /// </summary>
        /// <param name="recurrence">Infragistics recurrence to lookup in</param>
        /// <param name="originalstartdate">Start time in Infragistics recurrence range</param>
        /// <param name="startdatetime">New time to be used for the specific recurrence</param>
        /// <param name="enddatetime">New time to be used for the specific recurrence</param>
        /// <param name="subject">New subject for Info</param>
        /// <exception cref="ArgumentException">Any input incorrect</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "recurrence", Justification = "We just need to TryAdd in the recurrences dictionary before")]
        private static void Update(AppointmentCalendar.AppointmentRecurrence recurrence,
            DateTime originalstartdate, DateTime startdatetime, DateTime enddatetime, string subject)
        {
            // The search covers a one-day window from the original start; an original start at
            // 09:00 searches until 09:00 the next day.
            IReadOnlyCollection<AppointmentCalendar.Appointment> instances =
                recurrence.GetAppointmentsInRange(originalstartdate, originalstartdate + TimeSpan.FromDays(1));
            if (instances.Count == 0)
            {
                // This is thrown unwrapped to callers of
                // ConvertToCalendarInfo(AppointmentDefinitions) and Serialize.
                // ConvertToInfragistics wraps it in TimeProfileConversionException.
                throw new ArgumentException("Variance to non-existing appointment");
            }
            // Each occurrence found in the window gets the same subject, start and end. A pattern
            // with several occurrences within 24 hours therefore has all of them moved to the same
            // times.
            foreach (AppointmentCalendar.Appointment instance in instances)
            {
                instance.Subject = subject;
                instance.StartDateTime = startdatetime;
                instance.EndDateTime = enddatetime;
            }
        }

        /// <summary>
        /// Convert from the generic AppointmentDefinitions class to an explicit class structure.
        /// </summary>
        /// <param name="appointments">Input</param>
        /// <returns>A xml string with wanted content</returns>
        /// <exception cref="TimeProfileConversionException">
        /// When input cannot be converted to an Appointment object
        /// </exception>
        public static string Serialize(AppointmentDefinitions appointments)
        {
            // Null definitions throw ArgumentNullException from here. If a RangeStartDate moved,
            // the calendar saved below is the reloaded one from FixRecurrenceStartTime.
            CalendarInfo calendarInfo = ConvertToCalendarInfo(appointments);

            using (var memoryStream = new MemoryStream())
            {
                calendarInfo.SaveAsXml(memoryStream, CalendarInfoCategories.All);
                // The saved bytes are decoded as UTF-8 to give the returned string.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// The pattern-type and range-limit mappers accept only the cases they list, in both
        /// directions. Any other value throws ArgumentException.
        /// </summary>
        private static PatternType ConvertToPatternType(RecurrencePatternType patternType)
        {
            switch (patternType)
            {
                case RecurrencePatternType.Explicit:
                    return PatternType.Explicit;
                case RecurrencePatternType.Calculated:
                    return PatternType.Calculated;
                default:
                    // When reading from the calendar, ConvertToAppointments wraps this in
                    // TimeProfileConversionException.
                    throw new ArgumentException("RecurrencePatternType");
            }
        }

        private static RecurrencePatternType ConvertFromPatternType(PatternType patternType)
        {
            switch (patternType)
            {
                case PatternType.Explicit:
                    return RecurrencePatternType.Explicit;
                case PatternType.Calculated:
                    return RecurrencePatternType.Calculated;
                default:
                    // On the rebuild path this propagates unwrapped out of
                    // ConvertToCalendarInfo(AppointmentDefinitions).
                    throw new ArgumentException("PatternType");
            }
        }

        private static RangeLimit ConvertToRangeLimit(RecurrenceRangeLimit limit)
        {
            switch (limit)
            {
                case RecurrenceRangeLimit.LimitByDate:
                    return RangeLimit.LimitByDate;
                case RecurrenceRangeLimit.LimitByNumberOfOccurrences:
                    return RangeLimit.LimitByNumberOfOccurrences;
                case RecurrenceRangeLimit.NoLimit:
                    return RangeLimit.NoLimit;
                default:
                    // Only the three listed limits are accepted, so an unlisted value stops the
                    // whole conversion.
                    throw new ArgumentException("RecurrenceRangeLimit");
            }
        }

        private static RecurrenceRangeLimit ConvertFromRangeLimit(RangeLimit limit)
        {
            switch (limit)
            {
                case RangeLimit.LimitByDate:
                    return RecurrenceRangeLimit.LimitByDate;
                case RangeLimit.LimitByNumberOfOccurrences:
                    return RecurrenceRangeLimit.LimitByNumberOfOccurrences;
                case RangeLimit.NoLimit:
                    return RecurrenceRangeLimit.NoLimit;
                default:
                    // As with the other direction, only the three listed limits are accepted.
                    throw new ArgumentException("RangeLimit");
            }
        }

        private static RecurrencePatternFrequencyType ConvertfromFrequency(RecurrencePatternFrequency freq)
        {
            switch (freq)
            {
                case RecurrencePatternFrequency.Daily:
                    return RecurrencePatternFrequencyType.Daily;
                case RecurrencePatternFrequency.Weekly:
                    return RecurrencePatternFrequencyType.Weekly;
                case RecurrencePatternFrequency.Monthly:
                    return RecurrencePatternFrequencyType.Monthly;
                case RecurrencePatternFrequency.Yearly:
                    return RecurrencePatternFrequencyType.Yearly;
                default:
                    // When reading from the calendar, an unknown frequency throws. The opposite
                    // mapper, ConvertToFrequency, defaults to Daily instead.
                    throw new ArgumentException("PatternFrequency");
            }
        }

        private static RecurrencePatternFrequency ConvertToFrequency(RecurrencePatternFrequencyType frequence)
        {
            switch (frequence)
            {
                case RecurrencePatternFrequencyType.Daily:
                    return RecurrencePatternFrequency.Daily;
                case RecurrencePatternFrequencyType.Weekly:
                    return RecurrencePatternFrequency.Weekly;
                case RecurrencePatternFrequencyType.Monthly:
                    return RecurrencePatternFrequency.Monthly;
                case RecurrencePatternFrequencyType.Yearly:
                    return RecurrencePatternFrequency.Yearly;
                default:
                    // Unknown definition values silently become Daily.
                    return RecurrencePatternFrequency.Daily;
            }
        }

        private static PatternOccurrenceOfDayInMonthType ConvertFromDayInMonth(RecurrencePatternOccurrenceOfDayInMonth dayInMonth)
        {
            switch (dayInMonth)
            {
                case RecurrencePatternOccurrenceOfDayInMonth.None:
                    return PatternOccurrenceOfDayInMonthType.None;
                case RecurrencePatternOccurrenceOfDayInMonth.First:
                    return PatternOccurrenceOfDayInMonthType.First;
                case RecurrencePatternOccurrenceOfDayInMonth.Second:
                    return PatternOccurrenceOfDayInMonthType.Second;
                case RecurrencePatternOccurrenceOfDayInMonth.Third:
                    return PatternOccurrenceOfDayInMonthType.Third;
                case RecurrencePatternOccurrenceOfDayInMonth.Fourth:
                    return PatternOccurrenceOfDayInMonthType.Fourth;
                case RecurrencePatternOccurrenceOfDayInMonth.Last:
                    return PatternOccurrenceOfDayInMonthType.Last;
                default:
                    // Unknown calendar values become None rather than throwing.
                    return PatternOccurrenceOfDayInMonthType.None;
            }
        }

        private static RecurrencePatternOccurrenceOfDayInMonth ConvertToDayInMonth(PatternOccurrenceOfDayInMonthType dayInMonth)
        {
            switch (dayInMonth)
            {
                case PatternOccurrenceOfDayInMonthType.First:
                    return RecurrencePatternOccurrenceOfDayInMonth.First;
                case PatternOccurrenceOfDayInMonthType.Second:
                    return RecurrencePatternOccurrenceOfDayInMonth.Second;
                case PatternOccurrenceOfDayInMonthType.Third:
                    return RecurrencePatternOccurrenceOfDayInMonth.Third;
                case PatternOccurrenceOfDayInMonthType.Fourth:
                    return RecurrencePatternOccurrenceOfDayInMonth.Fourth;
                case PatternOccurrenceOfDayInMonthType.Last:
                    return RecurrencePatternOccurrenceOfDayInMonth.Last;
                default:
                    // None and every unlisted value both land here, so None needs no case of its
                    // own.
                    return RecurrencePatternOccurrenceOfDayInMonth.None;
            }
        }

        private static int ConvertToInt(RecurrencePatternDaysOfWeek daysOfWeek)
        {
            // The enum's underlying integer is copied as it is. ConvertToDaysOfWeek casts it back,
            // so the value round-trips unchanged.
            return ((int)daysOfWeek);
        }

        private static RecurrencePatternDaysOfWeek ConvertToDaysOfWeek(int daysOfWeek)
        {
            return ((RecurrencePatternDaysOfWeek)daysOfWeek);
        }
    }
}
