/*
 * Serializes a set of rule conditions, keyed by condition type, into a Conditions XML fragment
 * with two children. TimeCondition holds an optional Always region followed by function tokens
 * joined by And operators, and Condition holds the optional motion-window region. GetXml drives
 * the private helpers, which all append to one XmlTextWriter in call order, so the nesting is
 * correct only if each helper closes exactly the elements it opens. Two static tables map each
 * condition type to its rule function name and to the ordered parameter names whose values become
 * value tokens. ConditionsParser reads the same layout back.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Rules.Adapters.XmlHelper;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    public class ConditionXmlBuilder : IConditionXmlBuilder
    {
        /// <summary>
        /// Types missing from this table, such as Always, must not reach BuildTimeConditionXml,
        /// because the indexer there throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ConditionType, string> _conditionTypeToFunctionName = new Dictionary<ConditionType, string>
        {
            { ConditionType.WithinTimeProfile, "VideoOS.WithinTimeProfile" },
            { ConditionType.OutsideTimeProfile, "VideoOS.NotWithinTimeProfile" },
            { ConditionType.TimeBetween, "VideoOS.TimeOfDayBetween" },
            { ConditionType.DaysOfWeek, "VideoOS.WeekdayIsOneOf" },
            { ConditionType.WithinWindow, "VideoOS.MotionEventIsFromWindow" },
            { ConditionType.FailoverActive, "VideoOS.IsFailover" },
            { ConditionType.FailoverInactive, "VideoOS.IsNotFailover" }
        };

        /// <summary>
        /// Names are written as value tokens in this order, and the parser assigns values back to
        /// names by position, so TimeBetween must list StartTime before EndTime. The empty arrays
        /// make the failover functions take no arguments.
        /// </summary>
        private static readonly Dictionary<ConditionType, string[]> _conditionTypeToParameters =
        new Dictionary<ConditionType, string[]>
        {
            { ConditionType.WithinTimeProfile, new [] {"WithinTimeProfile"} },
            { ConditionType.OutsideTimeProfile, new [] {"OutsideTimeProfile"} },
            { ConditionType.TimeBetween, new [] {"StartTime", "EndTime"} },
            { ConditionType.DaysOfWeek, new [] {"DayOfWeekIsOneOf"} },
            { ConditionType.WithinWindow, new [] {"EventIsWithinWindow"} },
            { ConditionType.FailoverActive, new string[0] },
            { ConditionType.FailoverInactive, new string[0] }
        };

        public string GetXml(IDictionary<ConditionType, ConditionModel> conditions)
        {
            var sb = new StringBuilder();

            // Writes into the StringBuilder with invariant culture. WriteStartDocument is never
            // called, so the result is a bare fragment with no XML declaration.
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                var wr = new XmlTextWriter(sw);
                wr.WriteStartElement("Conditions");
                wr.WriteStartElement("TimeCondition");
                if (conditions != null)
                {
                    if (conditions.Any(c => c.Key == ConditionType.Always))
                    {
                        BuildAlwaysXml(wr);
                    }

                    // WithinWindow is left out here because it is written separately under the
                    // Condition element.
                    var timeConditions = conditions
                        .Where(c => c.Key != ConditionType.Always && c.Key != ConditionType.WithinWindow).ToList();
                    foreach (var condition in timeConditions)
                    {
                        BuildTimeConditionXml(condition.Value, wr);

                        // KeyValuePair equality compares key and value, and dictionary keys are
                        // unique, so only the final entry matches. Three time conditions therefore
                        // produce token, And, token, And, token.
                        if (!condition.Equals(timeConditions.Last()))
                        {
                            AddAndToken(wr);
                        }
                    }
                }
                
                wr.WriteEndElement();

                wr.WriteStartElement("Condition");

                if (conditions != null)
                {
                    var windowCondition = conditions
                        .FirstOrDefault(c => c.Key == ConditionType.WithinWindow);

                    // FirstOrDefault returns a default pair with a null value when no WithinWindow
                    // entry exists, and comparing against that default decides whether the region
                    // is written.
                    if (!windowCondition.Equals(default(KeyValuePair<ConditionType, ConditionModel>)))
                    {
                        BuildWithinWindowConditionXml(windowCondition.Value, wr);
                    }
                }


                // Closes Condition, and then the next line closes the Conditions root.
                wr.WriteEndElement();
                wr.WriteEndElement();
                // Closing flushes the writer before the buffer is read; the StringBuilder stays
                // readable after its StringWriter is closed.
                wr.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes a parenthesized comparison: a metadata lookup for the event's motion window, an
        /// Equals operator, and the window value taken from the condition's first parameter. First
        /// throws if Parameters is empty. The parser checks for exactly this token sequence.
        /// </summary>
        private static void BuildWithinWindowConditionXml(ConditionModel condition, XmlTextWriter wr)
        {
            wr.WriteStartElement("Region");
            wr.WriteAttributeString("name", "VideoOS.MotionEventIsFromWindow");
            wr.WriteRaw(RuleXmlHelper.GetParenthesisLeftToken());
            wr.WriteRaw(RuleXmlHelper.MakeConditionXml("VideoOS.GetMetaData", new[]{"EventMotionWindow"},new []{"String"}));
            wr.WriteRaw(RuleXmlHelper.GetOperatorToken("Equals"));

            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Value");
            wr.WriteAttributeString("datatype", "String");
            wr.WriteString(condition.Parameters.First().Value.Value);
            wr.WriteEndElement();
            wr.WriteRaw(RuleXmlHelper.GetParenthesisRightToken());
            wr.WriteEndElement();
        }

        private static void BuildTimeConditionXml(ConditionModel condition, XmlTextWriter wr)
        {
            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Function");
            // Both table indexers and condition.Parameters[parameterName] below throw
            // KeyNotFoundException if an entry is missing.
            wr.WriteAttributeString("name", _conditionTypeToFunctionName[condition.ConditionType]);

            foreach (var parameterName in _conditionTypeToParameters[condition.ConditionType])
            {
                // Days of week become one StringArray token holding all values; every other
                // parameter is written from its single Value.
                if (condition.ConditionType == ConditionType.DaysOfWeek)
                {
                    AddStringArrayValueToken(wr, condition.Parameters[parameterName].Values);
                }
                else
                {
                    AddStringValueToken(wr, condition.Parameters[parameterName].Value);
                }
            }

            // Time profile functions get an extra Object token carrying RuleEngine after their
            // parameters. The parser skips it, because it accepts only String and StringArray
            // datatypes.
            if (IsTimeProfileCondition(condition.ConditionType))
            {
                AddRuleEngineToken(wr);
            }

            wr.WriteEndElement();
        }

        private static void AddStringValueToken(XmlTextWriter wr, string value)
        {
            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Value");
            wr.WriteAttributeString("datatype", "String");
            wr.WriteString(value);
            wr.WriteEndElement();
        }

        private static void AddStringArrayValueToken(XmlTextWriter wr, string[] values)
        {
            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Value");
            wr.WriteAttributeString("datatype", "StringArray");

            foreach (var value in values)
            {
                wr.WriteStartElement("Value");
                wr.WriteAttributeString("type", "datatype");
                wr.WriteAttributeString("datatype", "String");
                wr.WriteString(value);
                wr.WriteEndElement();
            }

            wr.WriteEndElement();
        }

        private static void AddRuleEngineToken(XmlTextWriter wr)
        {
            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Value");
            wr.WriteAttributeString("datatype", "Object");
            // WriteRaw emits the text unescaped, so the literal lands as-is as the token's
            // content.
            wr.WriteRaw("RuleEngine");
            wr.WriteEndElement();
        }

        private static void AddAndToken(XmlTextWriter wr)
        {
            wr.WriteStartElement("Token");
            wr.WriteAttributeString("type", "Operator");
            wr.WriteRaw("And");
            wr.WriteEndElement();
        }

        private static bool IsTimeProfileCondition(ConditionType condition)
        {
            return condition == ConditionType.OutsideTimeProfile || condition == ConditionType.WithinTimeProfile;
        }

        /// <summary>
        /// The Always region holds only a Boolean True value token.
        /// </summary>
        private static void BuildAlwaysXml(XmlTextWriter wr)
        {
            wr.WriteStartElement("Region");
            wr.WriteAttributeString("name", "VideoOS.Always");
            wr.WriteRaw(RuleXmlHelper.GetValueToken("True", "Boolean"));
            wr.WriteEndElement();
        }
    }
}
