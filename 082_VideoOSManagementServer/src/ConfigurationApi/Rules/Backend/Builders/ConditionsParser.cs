/*
 * Parses a Conditions XML element back into a flat list of ConditionModel objects, reading the
 * Condition child's nodes first and then the TimeCondition child's nodes. Each node is dispatched
 * by element name. Function tokens become conditions, And operator tokens are accepted but yield
 * nothing, the Always region yields an Always condition, and the motion-window region is checked
 * token by token as a parenthesized Equals comparison. A single static table maps each recognized
 * function name to its ordered parameter names and condition type; both the name check and the
 * value-to-name assignment depend on it. Any unrecognized node makes the whole parse return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal class ConditionsParser : IConditionsParser
    {
        /// <summary>
        /// Keys are the accepted function names. List order pairs the Nth accepted value token of a
        /// function with the Nth parameter name, and the first entry's ConditionType classifies the
        /// condition. GetMetaData stands for the window condition because the window region wraps
        /// that function. Empty lists mark the failover functions, which carry no values.
        /// </summary>
        private static readonly Dictionary<string, List<ConditionParameter>> _conditionParameters = new Dictionary<string, List<ConditionParameter>>
        {
            { "VideoOS.WithinTimeProfile", new List<ConditionParameter>
                {
                    new ConditionParameter
                    {
                        ParameterName = "WithinTimeProfile",
                        ConditionType = ConditionType.WithinTimeProfile
                    }
                }
            },
            { "VideoOS.NotWithinTimeProfile", new List<ConditionParameter>
                {
                    new ConditionParameter
                    {
                        ParameterName = "OutsideTimeProfile",
                        ConditionType = ConditionType.OutsideTimeProfile
                    }
                }
            },
            { "VideoOS.TimeOfDayBetween", new List<ConditionParameter>
                {
                    new ConditionParameter
                    {
                        ParameterName = "StartTime",
                        ConditionType = ConditionType.TimeBetween
                    },
                    new ConditionParameter
                    {
                        ParameterName = "EndTime",
                        ConditionType = ConditionType.TimeBetween
                    }
                }
            },
            {
                "VideoOS.WeekdayIsOneOf", new List<ConditionParameter>
                {
                    new ConditionParameter
                    {
                        ParameterName = "DayOfWeekIsOneOf",
                        ConditionType = ConditionType.DaysOfWeek
                    }
                }
            },
            { "VideoOS.GetMetaData", new List<ConditionParameter>
                {
                    new ConditionParameter
                    {
                        ParameterName = "EventIsWithinWindow",
                        ConditionType = ConditionType.WithinWindow
                    }
                }
            },
            { "VideoOS.IsFailover", new List<ConditionParameter>() },
            { "VideoOS.IsNotFailover", new List<ConditionParameter>() }
        };

        public bool TryParseConditions(XmlNode conditionsNode, out List<ConditionModel> conditions)
        {
            // Conditions are added as they parse, so after a false return the list still holds
            // those read before the failing node.
            conditions = new List<ConditionModel>();

            // Region nodes are read first, so a window condition precedes the time conditions in
            // the result.
            var regionConditions = conditionsNode.GetNodeByTagName("Condition").ChildNodes;
            foreach (XmlNode node in regionConditions)
            {
                if (TryParseCondition(node, out var condition))
                {
                    // A successful parse with a null condition is an And separator and adds
                    // nothing.
                    if (condition !=null)
                    {
                        conditions.Add(condition);
                    }
                    continue;
                }

                return false;
            }

            var tokenConditions = conditionsNode.GetNodeByTagName("TimeCondition").ChildNodes;
            foreach (XmlNode node in tokenConditions)
            {
                if (TryParseCondition(node, out var condition))
                {
                    if (condition != null)
                    {
                        conditions.Add(condition);
                    }
                    continue;
                }

                return false;
            }

            return true;
        }

        private static bool TryParseCondition(XmlNode node, out ConditionModel condition)
        {
            condition = null;

            if (string.IsNullOrEmpty(node.Name))
            {
                return false;
            }

            if (node.Name.Equals("Token", StringComparison.OrdinalIgnoreCase))
            {
                return TryParseTokenElement(node, out condition);
            }

            // Any other node name, including text or comment nodes whose names start with '#',
            // makes the parse fail.
            return node.Name.Equals("Region", StringComparison.OrdinalIgnoreCase) &&
                   TryParseRegionElement(node, out condition);
        }

        private static bool TryParseTokenElement(XmlNode node, out ConditionModel condition)
        {
            condition = null;

            if (node.HasAttributeWithValue("type", "Function"))
            {
                return TryParseFunctionName(node, out string functionName) &&
                       TryParseParameters(node, functionName, out condition);
            }

            // An And operator is a valid separator but produces no condition; its text is matched
            // case-insensitively.
            if (node.HasAttributeWithValue("type", "Operator") &&
                node.InnerXml.Equals("And", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private static bool TryParseRegionElement(XmlNode node, out ConditionModel condition)
        {
            condition = null;

            if (node.HasAttributeWithValue("name", "VideoOS.Always"))
            {
                // Always carries no parameters; Parameters is left unset.
                condition = new ConditionModel
                {
                    ConditionType = ConditionType.Always
                };

                return true;
            }

            if (node.HasAttributeWithValue("name", "VideoOS.MotionEventIsFromWindow") && node.HasChildNodes)
            {
                // Only the first child is passed in; the rest of the comparison is reached through
                // NextSibling.
                return TryParseParenthesis(node.ChildNodes[0], out condition);
            }

            return false;
        }

        private static bool TryParseParenthesis(XmlNode node, out ConditionModel condition)
        {
            condition = null;

            if (!node.HasAttributeWithValue("type", "Parenthesis") || node.InnerText != "(")
            {
                return false;
            }

            var nextNode = node.NextSibling;

            // The function token after '(' must have a known name and must yield its first listed
            // parameter. For GetMetaData that parameter is EventIsWithinWindow, which makes the
            // condition type WithinWindow.
            if (!TryParseFunctionName(nextNode, out string functionName) ||
                !TryParseParameters(nextNode, functionName, out condition) ||
                !condition.Parameters.ContainsKey(_conditionParameters[functionName].First().ParameterName))
            {
                return false;
            }

            nextNode = nextNode.NextSibling;
            if (!nextNode.HasAttributeWithValue("type", "Operator") ||
                 !nextNode.InnerXml.Equals("Equals", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            nextNode = nextNode.NextSibling;
            if (!nextNode.Name.Equals("Token", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The compared value token needs a datatype attribute and non-empty String or
            // StringArray content.
            if (!nextNode.HasAttribute("datatype",out string dataType,false)
                || !TryParseParameterValues(nextNode, dataType, out string[] values))
            {
                return false;
            }

            // Replaces whatever value the function token supplied with the compared value. For
            // example, a value token 'Front' after Equals leaves EventIsWithinWindow = ['Front'].
            condition.Parameters[_conditionParameters[functionName][0].ParameterName] = new RuleParameter
            {
                Name = _conditionParameters[functionName][0].ParameterName,
                Values = values
            };

            nextNode = nextNode.NextSibling;

            // The closing ')' must be the very next sibling after the value token.
            return nextNode.HasAttributeWithValue("type", "Parenthesis") &&
                   nextNode.InnerText == ")";
        }

        private static bool TryParseParameters(XmlNode xmlNode, string functionName, out ConditionModel condition)
        {
            condition = null;
            var parameters = new Dictionary<string, RuleParameter>();
            // Advances only on accepted value tokens, so skipped children do not shift the name
            // mapping.
            var index = 0;

            foreach (XmlNode xmlNodeToken in xmlNode.ChildNodes)
            {
                // Children that are not Value tokens, lack a datatype, or have a datatype other
                // than String or StringArray are skipped without failing. The Object RuleEngine
                // token that the builder appends is one of these.
                if (xmlNodeToken != null && xmlNodeToken.HasAttributeWithValue("type", "Value") &&
                    xmlNodeToken.HasAttribute("datatype", out string dataType, false) &&
                    TryParseParameterValues(xmlNodeToken, dataType, out string[] values))
                {
                    // More accepted value tokens than listed names makes the list indexer throw
                    // ArgumentOutOfRangeException; for the failover functions, whose lists are
                    // empty, any such token does so.
                    parameters[_conditionParameters[functionName][index].ParameterName] = new RuleParameter
                    {
                        Name = _conditionParameters[functionName][index].ParameterName,
                        Values = values
                    };
                    index++;
                }
            }

            ConditionType conditionType;

            // Having no values is valid only for the two failover functions; any other function
            // without values fails.
            if (!parameters.Any())
            {
                if (functionName == "VideoOS.IsFailover")
                {
                    conditionType = ConditionType.FailoverActive;
                }
                else if (functionName == "VideoOS.IsNotFailover")
                {
                    conditionType = ConditionType.FailoverInactive;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                conditionType = _conditionParameters[functionName][0].ConditionType;
            }

            condition = new ConditionModel
            {
                ConditionType = conditionType,
                Parameters = parameters
            };

            return true;
        }
        
        private static bool TryParseFunctionName(XmlNode node, out string value)
        {
            value = string.Empty;
            // HasAttribute's output replaces the empty default assigned above.
            if (!node.HasAttribute("name", out value, false))
            {
                return false;
            }

            // The name is matched against the table keys ignoring case.
            if (!_conditionParameters.Keys.Contains(
                value,
                StringComparer.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        private static bool TryParseParameterValues(XmlNode xmlNode, string dataType, out string[] values)
        {
            values = null;

            // Empty inner text fails for both datatypes, including a StringArray token.
            if (string.IsNullOrEmpty(xmlNode.InnerText))
            {
                return false;
            }

            // Datatype names are matched case-sensitively. A String value is split on commas and
            // each piece is trimmed, so 'Mon, Tue' gives ['Mon', 'Tue'], and text without commas
            // gives a one-element array.
            if (dataType.Equals("String", StringComparison.Ordinal))
            {
                values = xmlNode.InnerText.Split(new[]{','}).Select(s => s.Trim()).ToArray();
                return true;
            }

            if (dataType.Equals("StringArray", StringComparison.Ordinal))
            {
                var v = new List<string>();
                // Only children with datatype String contribute. Others are ignored, so a token
                // with non-empty text can still yield an empty array and succeed.
                foreach (XmlNode node in xmlNode.ChildNodes)
                {
                    var datatype = node.HasAttributeWithValue("datatype", "String");

                    if (datatype)
                    {
                        v.Add(node.InnerText);
                    }
                }
                values = v.ToArray();
                return true;
            }
            // Any other datatype, such as Object, is rejected.
            return false;
        }
        
    }
}
