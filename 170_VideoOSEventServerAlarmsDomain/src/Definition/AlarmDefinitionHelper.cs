/*
 * Finds the alarm-definition rule, which is the first rule whose Type string matches the
 * alarm-definition constant. If the list is null, empty or has no match, it returns null.
 */
using System;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Definition
{
    internal sealed class AlarmDefinitionHelper
    {
        public static Rule GetAlarmDefinition(RuleList ruleList)
        {
            if (ruleList != null && ruleList.Any())
            {
                return ruleList.FirstOrDefault(x => x.Type == Constants.AlarmRuleType_AlarmDefinition.ToString());
            }

            return null;
        }

        /// <summary>
        /// A null alarmLine makes the comparison false, so the result is Guid.Empty, as for any
        /// other rule type.
        /// </summary>
        public static Guid GetAlarmDefinitionId(AlarmLine alarmLine)
        {
            if (alarmLine?.RuleType == Constants.AlarmRuleType_AlarmDefinition.ToString())
            {
                return alarmLine.RuleId;
            }

            return Guid.Empty;
        }

    }
}
