/*
 * Builds an inclusive date range condition from a criterion that carries exactly two values, the
 * start and the end. Each value may be a DateTime or a string parsed by the shared converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class TimeLapseSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        /// <summary>
        /// The format has millisecond precision and a literal T separator. It is written with the
        /// invariant culture so the text does not depend on local settings.
        /// </summary>
        private const string SqlDateFormat = "yyyy-MM-ddTHH:mm:ss.fff";

        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            if (alarmSearchCriteria?.Values == null)
            {
                throw new ArgumentNullException(nameof(alarmSearchCriteria));
            }

            List<object> values = alarmSearchCriteria.Values.ToList();
            // Any other count, such as one or three values, throws instead of building a partial
            // range.
            if (values.Count != 2)
            {
                throw new ArgumentException("AlarmSearchCriteria must contain 2 dates");
            }

            DateTime fromDate = values[0] is DateTime time ? time
                : Converter.ParseDateTimeString(values[0] as string);

            DateTime toDate = values[1] is DateTime time1 ? time1
                : Converter.ParseDateTimeString(values[1] as string);

            string dbColumnName = GetDbColumnName(alarmSearchCriteria) ?? "";

            return dbColumnName + " >= '" + fromDate.ToString(SqlDateFormat, CultureInfo.InvariantCulture) + "' AND " + dbColumnName + " <= '" +
                     toDate.ToString(SqlDateFormat, CultureInfo.InvariantCulture) + "'";
        }
    }
}
