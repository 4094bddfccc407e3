/*
 * Parses stored Rule XML into a RuleModel, reversing what RuleModelXmlBuilder writes. Build loads
 * the XML and hands each RuleType node to the injected rule-type parser and the start part's
 * Conditions node to the conditions parser. It builds the actions itself through CreateActions,
 * GetAction and GetActionType. GetActionType maps an action's name attribute, together with
 * whether the action belongs to the start or the stop part, to an ActionType name through the
 * static _actionTypes table. Any failed step makes Build return null instead of a partial model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal class XmlRuleModelBuilder : IXmlRuleModelBuilder
    {
        private readonly IConditionsParser _conditionsParser;
        private readonly IRuleTypeParser _ruleTypeParser;

        public XmlRuleModelBuilder(IConditionsParser conditionsParser, IRuleTypeParser ruleTypeParser)
        {
            _conditionsParser = conditionsParser;
            _ruleTypeParser = ruleTypeParser;
        }

        /// <summary>
        /// Keyed by function name plus start flag. Names with both start and stop behaviour have
        /// two entries, e.g. ("VideoOS.DeviceRecording", false) gives StopRecording. Names listed
        /// only with true are also used for stop parts through the fallback in GetActionType.
        /// </summary>
        private static readonly IDictionary<Tuple<string, bool>, ActionType> _actionTypes = new Dictionary<Tuple<string, bool>, ActionType>
        {
            {new Tuple<string, bool>("VideoOS.DeviceRecording", true), ActionType.StartRecording},
            {new Tuple<string, bool>("VideoOS.DeviceRecording", false), ActionType.StopRecording},
            {new Tuple<string, bool>("VideoOS.GotoDefaultPreset", true), ActionType.PtzMoveToDefault},
            {new Tuple<string, bool>("VideoOS.SetDeviceOutput", true), ActionType.SetDeviceOutputState},
            {new Tuple<string, bool>("VideoOS.GotoPreset", true), ActionType.PtzMoveToPreset},
            {new Tuple<string, bool>("VideoOS.DeviceFramerate", true), ActionType.StartSetFramerate},
            {new Tuple<string, bool>("VideoOS.DeviceFramerate", false), ActionType.StopSetFramerate},
            {new Tuple<string, bool>("VideoOS.DeviceRecordingFramerate", true), ActionType.StartSetRecordingFramerate},
            {new Tuple<string, bool>("VideoOS.DeviceRecordingFramerate", false), ActionType.StopSetRecordingFramerate},
            {new Tuple<string, bool>("VideoOS.DeviceStartStopFeed", true), ActionType.StartFeed},
            {new Tuple<string, bool>("VideoOS.DeviceStartStopFeed", false), ActionType.StopFeed},
            {new Tuple<string, bool>("VideoOS.RetrieveEdgeStorageRecording", true), ActionType.RetrieveEdgeStorage},
            {new Tuple<string, bool>("VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata", true), ActionType.RetrieveEdgeStorageTimeOrMetadata},
            {new Tuple<string, bool>("VideoOS.RecordAllFrames", true), ActionType.StartRecordAllFrames},
            {new Tuple<string, bool>("VideoOS.RecordAllFrames", false), ActionType.StopRecordAllFrames},
            {new Tuple<string, bool>("VideoOS.SetBookmark", true), ActionType.SetBookmark},
            {new Tuple<string, bool>("VideoOS.CreateLogEntry", true), ActionType.CreateLogEntry},
            {new Tuple<string, bool>("VideoOS.SetMonitorCameras", true), ActionType.VideoWallSetToCameras},
            {new Tuple<string, bool>("VideoOS.SetMonitorText", true), ActionType.VideoWallSetToText},
            {new Tuple<string, bool>("VideoOS.CreateSNMPTrap", true), ActionType.SendSNMPTrap},
            {new Tuple<string, bool>("VideoOS.SetVideoWallPreset", true), ActionType.VideoWallSetToPreset},
            {new Tuple<string, bool>("VideoOS.ActivateArchiving", true), ActionType.ActivateArchiving},
            {new Tuple<string, bool>("VideoOS.RemoveMonitorCameras", true), ActionType.VideoWallRemoveCameras},
            {new Tuple<string, bool>("VideoOS.DeviceStartPlugin", true), ActionType.StartPluginOnDevices},
            {new Tuple<string, bool>("VideoOS.DeviceStopPlugin", true), ActionType.StopPluginOnDevices},
            {new Tuple<string, bool>("VideoOS.DRARIVELAction", true), ActionType.DRARIVELAction},
            {new Tuple<string, bool>("VideoOS.DRARIVELAction2", true), ActionType.DRARIVELAction2},
            {new Tuple<string, bool>("VideoOS.DeviceChangeSettings", true), ActionType.DeviceChangeSettings },
            {new Tuple<string, bool>("VideoOS.TriggerUserDefinedEventOnRemoteSite", true), ActionType.TriggerEventOnRemoteSite },
            {new Tuple<string, bool>("VideoOS.DeviceStartStopPatrolling", true), ActionType.StartPatrolling },
            {new Tuple<string, bool>("VideoOS.DeviceStartStopPatrolling", false), ActionType.StopPatrolling},
            {new Tuple<string, bool>("VideoOS.DevicePauseResumePatrolling", true), ActionType.PausePatrolling },
            {new Tuple<string, bool>("VideoOS.DevicePauseResumePatrolling", false), ActionType.ResumePatrolling },
            {new Tuple<string, bool>("VideoOS.SetMatrixView", true), ActionType.SetMatrixView },
        };

        public RuleModel Build(Guid id, string name, string description, string ruleXml, bool enabled, IGeminiRequestContext requestContext)
        {
            // Both parts are created up front, so RuleStop is non-null even when the XML has no
            // stop part.
            var result = new RuleModel
            {
                RuleStart = new RulePartModel { IsStart = true },
                RuleStop = new RulePartModel { IsStart = false }
            };

            // build result rule
            result.Name = name;
            result.Description = description;
            result.Id = id;
            result.Enabled = enabled;

            var xmlRule = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException rather than making Build return null.
            xmlRule.LoadXml(ruleXml);

            var ruleNode = xmlRule.GetElementsByTagName("Rule")[0];

            // Start rule
            var startNode = ruleNode.GetNodeByTagName("StartRule");

            var ruleTypeNode = startNode.GetNodeByTagName("RuleType");
            // Parsing runs start part, then stop part, then conditions; the first failure returns
            // null and the later parts are never parsed.
            if (!_ruleTypeParser.TryParseRuleType(ruleTypeNode, true, result.RuleStart, requestContext))
                return null;

            if (!CreateActions(result.RuleStart, startNode, true))
                return null;

            // Stop rule
            var stopNode = ruleNode.GetNodeByTagName("StopRule");
            // A StopRule that is absent or empty, as RuleModelXmlBuilder writes when the stop
            // trigger is None, leaves RuleStop as created above.
            if (stopNode != null && stopNode.HasChildNodes)
            {
                var stopRuleTypeNode = stopNode.GetNodeByTagName("RuleType");
                if (!_ruleTypeParser.TryParseRuleType(stopRuleTypeNode, false, result.RuleStop, requestContext))
                    return null;

                if (!CreateActions(result.RuleStop, stopNode, false))
                    return null;
            }

            // conditions
            var conditionsNode = startNode.GetNodeByTagName("Conditions");
            // Conditions are read only from the start part; a Conditions element under StopRule is
            // ignored.
            if (!_conditionsParser.TryParseConditions(conditionsNode, out var conditions))
                return null;

            // Keyed by condition type, so two conditions of the same type make ToDictionary throw
            // ArgumentException, which Build does not catch.
            result.RuleStart.Conditions = conditions.ToDictionary(s => s.ConditionType);
            return result;
        }

        /// <summary>
        /// Returns false to make Build fail. A missing or empty Actions element is an error for the
        /// start part but accepted for the stop part, which then keeps Actions unset. Any action
        /// that maps to no supported type, or that throws ArgumentException, fails the whole part.
        /// </summary>
        private static bool CreateActions(RulePartModel theRule, XmlNode ruleNode, bool isStartRule)
        {
            var actionsNode = ruleNode.GetNodeByTagName("Actions");
            if (actionsNode == null || !actionsNode.HasChildNodes)
                return !isStartRule;
            var actions = new List<ActionModel>(actionsNode.ChildNodes.Count);
            foreach (XmlNode node in actionsNode.ChildNodes)
            {
                try
                {
                    var action = GetAction(node, isStartRule);
                    if (action == null)
                        return false;
                    actions.Add(action);
                }
                catch (ArgumentException)
                {
                    // Catches both the missing-name exception from GetAction and the
                    // ArgumentException that ToDictionary throws for duplicate parameter names.
                    return false;
                }
            }

            // Actions are assigned only after every child succeeds, so a failed part never gets a
            // partial list.
            theRule.Actions = actions;
            return true;
        }

        /// <summary>
        /// Returns null when the name maps to ActionType.None, which CreateActions treats as
        /// failure, and throws ArgumentException when the node has no name attribute.
        /// </summary>
        private static ActionModel GetAction(XmlNode node, bool isStartAction)
        {
            var xmlAttribute = node.Attributes["name"];
            if (xmlAttribute == null)
            {
                throw new ArgumentException("Invalid Action XML: " + node.OuterXml);
            }

            string actionType = GetActionType(xmlAttribute.Value, isStartAction);
            if (actionType == ActionType.None.ToString())
                return null;

            var parameters = new List<RuleParameter>();
            // Only children with a name attribute become parameters. Their text is split on commas
            // and trimmed, so " cam1, cam2 " gives ["cam1", "cam2"]; "a,,b" keeps an empty middle
            // entry, and empty text gives an empty array.
            foreach (XmlNode child in node.ChildNodes)
            {
                var attribute = child.Attributes["name"];
                if (attribute != null)
                {
                    parameters.Add(new RuleParameter
                    {
                        Name = attribute.Value,
                        Values = string.IsNullOrEmpty(child.InnerText)
                            ? new string[0]
                            : child.InnerText.Split(',').Select(s => s.Trim()).ToArray()
                    });
                }
            }

            // Parameters are keyed by name, so a repeated parameter name makes ToDictionary throw
            // ArgumentException, which CreateActions catches.
            var action = new ActionModel
            {
                ActionType = actionType,
                Parameters = parameters.ToDictionary(s => s.Name)
            };

            return action;
        }

        /// <summary>
        /// Returns the type as a string so that a DRARIVEL action can carry its plugin id; an
        /// unknown function name gives the name of ActionType.None.
        /// </summary>
        private static string GetActionType(string functionName, bool isStartAction)
        {
            // functionname may contain two parts, where plugin guid is second part, f.ex: VideoOS.DRARIVELAction:40121049-598f-4741-8fd3-0b00a64882d2
            var splits = functionName.Split(':');

            // The key with the given flag is tried first. For a stop part with no stop-specific
            // entry, the start entry is used, e.g. "VideoOS.SetBookmark" with isStartAction false
            // still yields SetBookmark. Anything after ':' is ignored for the lookup.
            if (_actionTypes.TryGetValue(new Tuple<string, bool>(splits[0], isStartAction), out var actionType)
                || !isStartAction && _actionTypes.TryGetValue(new Tuple<string, bool>(splits[0], true), out actionType))
            {
                var customType = actionType.ToString();
                if (actionType == ActionType.DRARIVELAction || actionType == ActionType.DRARIVELAction2)
                {
                    // Actions with this one plugin id are treated as unsupported and skipped. Any
                    // other DRARIVEL action keeps its plugin id, giving a type such as
                    // "DRARIVELAction:<guid>". A DRARIVEL name without a ':' part makes splits[1] throw
                    // IndexOutOfRangeException, which CreateActions does not catch.
                    if (splits[1] == "40121049-598f-4741-8fd3-0b00a64882d2")
                        return ActionType.None.ToString();
                    // Only the second ':' part is appended; any later parts are dropped.
                    customType = string.Format(CultureInfo.CurrentCulture, customType + ":" + splits[1]);
                }
                return customType;
            }
            // Reached for names not in the table; GetAction turns this into null and CreateActions
            // into failure of the part.
            return ActionType.None.ToString();
        }
    }
}
