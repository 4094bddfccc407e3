/*
 * Holds an alarm definition name with an optional pre-alarm buffer and loop interval, and converts
 * all three to and from one string in which they are joined by "!#!".
 */
using System;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common.Client
{
    public class AlarmDefinitionSetting
    {

        private string _name;
        private int? _preAlarmBuffer;
        private int? _loopInterval;

        public AlarmDefinitionSetting(String Configuration)
        {
            var parts = Configuration.Split(new[] { "!#!" }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 3)
            {
                // A number that fails int.TryParse, such as the literal "null" that Configuration
                // writes, becomes null instead of throwing.
                var preAlarmParsed = int.TryParse(parts[0], out var preAlarmResult);
                _preAlarmBuffer = preAlarmParsed ? preAlarmResult : (int?)null;
                var loopParsed = int.TryParse(parts[1], out var loopResult);
                _loopInterval = loopParsed ? loopResult : (int?)null;
                _name = parts[2];
            }
            else
            {
                // Any other part count lands here, so the whole input becomes the name; an empty
                // name leaves only two parts and also falls here.
                _preAlarmBuffer = null;
                _loopInterval = null;
                _name = Configuration;
            }
        }

        public AlarmDefinitionSetting(String AlarmDefinition, int? PreAlarmBuffer, int? LoopInterval)
        {
            _name = AlarmDefinition;
            _preAlarmBuffer = PreAlarmBuffer;
            _loopInterval = LoopInterval;
        }

        public String Name => _name;
        public int? PreAlarmBuffer => _preAlarmBuffer;
        public int? LoopInterval => _loopInterval;

        /// <summary>
        /// Example: buffer 5, no interval and name "Door" give "5!#!null!#!Door", which the string
        /// constructor parses back to the same three values.
        /// </summary>
        public string Configuration => (PreAlarmBuffer.HasValue ? PreAlarmBuffer.Value.ToString() : "null") + "!#!" + (LoopInterval.HasValue ? LoopInterval.Value.ToString() : "null") + "!#!" + Name;
    }
}
