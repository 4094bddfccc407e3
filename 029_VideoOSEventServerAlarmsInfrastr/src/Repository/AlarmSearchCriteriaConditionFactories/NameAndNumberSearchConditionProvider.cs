/*
 * Builds a condition that matches rows on both a name column and a number column, with one
 * parenthesized pair per value joined by OR. The column names come from the Target names given to
 * the constructor. Values are read as the platform's NameNumberPairValue when any are present, and
 * otherwise as the local data contract of the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.EventServer.Alarms.Domain;
using System.Linq;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories
{
    internal sealed class NameAndNumberSearchConditionProvider : ConditionProvider, ISearchConditionProvider
    {
        private readonly string _nameField;
        private readonly string _numberField;

        public NameAndNumberSearchConditionProvider(string nameField, string numberField)
        {
            _nameField = nameField;
            _numberField = numberField;
        }

        public string Get(AlarmSearchCriteria alarmSearchCriteria)
        {
            // A temporary criterion carries the field name so the shared lookup can resolve it.
            // This requires the name to be a Target member.
            string nameField = GetDbColumnName(new AlarmSearchCriteria { Criteria = _nameField }) ?? "";
            string numberField = GetDbColumnName(new AlarmSearchCriteria { Criteria = _numberField }) ?? "";

            var conditions = new List<string>();
            // The platform type takes precedence: if any value has that type, values of the local
            // type are skipped. Values of neither type are ignored, and if none remain the result
            // is an empty string.
            if (alarmSearchCriteria.Values.OfType<VideoOS.Platform.Proxy.Alarm.NameNumberPairValue>().Any())
            {
                foreach (var pair in alarmSearchCriteria.Values.OfType<VideoOS.Platform.Proxy.Alarm.NameNumberPairValue>())
                {
                    // For example, the name High with the number 3 gives (namecol = 'High' AND
                    // numcol  = '3').
                    conditions.Add(string.Format(CultureInfo.InvariantCulture,
                        "({0} = '{1}' AND {2}  = '{3}')",
                        nameField, pair.Name?.Replace("'", "''"), numberField, pair.Number));
                }
            }
            else
            {
                foreach (NameNumberPairValue pair in alarmSearchCriteria.Values.OfType<NameNumberPairValue>())
                {
                    conditions.Add(string.Format(CultureInfo.InvariantCulture,
                        "({0} = '{1}' AND {2}  = '{3}')",
                        nameField, pair.Name?.Replace("'", "''"), numberField, pair.Number));
                }
            }

            return string.Join(" OR ", conditions);
        }
    }

    [DataContract(Name = "NameNumberPairValue", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class NameNumberPairValue : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Number { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
