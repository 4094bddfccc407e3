/*
 * Writes a rule-log entry whose text comes from the rule's Text parameter, with placeholders such
 * as $RuleName$ or $DeviceName$ filled in from the triggering event. The factory reads and trims
 * the text and passes it to the action together with the parent rule's id. The action's
 * constructor turns the text once into a String.Format template and records which alias belongs to
 * each format index. Execute runs only while the rule log is enabled. It looks up source, event,
 * rule and generator details, fills the template in the recorded alias order, and writes the
 * result both to the server log manager and to the audit and system logger.
 */
using System;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using static VideoOS.Common.Integration.LogEntryAlias;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.ServerLog;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Properties;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will create an entry in the Log server.
    /// </summary>
    [RuleActionFactory("VideoOS.CreateLogEntry", "AA8649A5-49B9-48bf-A18F-8FFF2DDCF5D5", 0)]
    internal sealed class LogServerEntryRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Passed on to every action this factory creates; the constructor rejects null, so the
        /// actions can use it without a check.
        /// </summary>
        private readonly ILocalizedLogger _auditAndSystemLogger;

        public LogServerEntryRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider, ILocalizedLogger auditAndSystemLogger) : base(ruleActionDataProvider)
        {
            _auditAndSystemLogger =
                auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
            {
                throw new ArgumentNullException(nameof(subRule));
            }

            XmlNode param1 = GetActionParameterByName(actionNode, "Text");
            if (param1 == null)
            {
                throw new RuleConfigurationException(@"Text parameter for CreateLogEntry action was not found");
            }
            // The cast throws InvalidCastException if the provider does not implement
            // ISecretServerRuleActionDataProvider; the server it exposes supplies every name
            // lookup in Execute.
            var server = ((ISecretServerRuleActionDataProvider) ruleActionDataProvider).Server;
            IRuleEngine ruleEng = ruleActionDataProvider.RuleEngine;
            
            // The parent rule's id is stored so the rule name can be looked up when the action
            // runs; leading and trailing whitespace of the configured text is removed.
            return new LogServerEntryRuleAction(ruleEng, server, subRule.ParentRule.ID, param1.InnerText.Trim(), _auditAndSystemLogger);
        }
    }

    internal sealed class LogServerEntryRuleAction : RuleActionBase
    {
        private Server _server;
        private string _text;
        /// <summary>
        /// Null when the text has no placeholders; otherwise it holds one alias per format index,
        /// in the same order as the {n} items in _text.
        /// </summary>
        private AliasType[] _replaceAliases;
        private Guid _ruleID;
        private readonly ILocalizedLogger _auditAndSystemLogger;

        /// <summary>
        /// Used in place of a recorder or device name that does not apply to the event's source or
        /// is not found.
        /// </summary>
        private const string ITEMNOTFOUND = "(?)";

        public LogServerEntryRuleAction(IRuleEngine ruleEngine, Server server, Guid ruleId, string text, ILocalizedLogger auditAndSystemLogger)
            : base(ruleEngine)
        {
            _ruleID = ruleId;
            _server = server;

            var aliases = new System.Collections.ArrayList();
            // Literal braces are doubled so that String.Format in Execute writes them as they are.
            string plainText = text;
            text = text.Replace(@"{", @"{{").Replace(@"}", @"}}");

            // Indexes are given in the fixed order RuleName, TriggerTime, EventName, DeviceName,
            // RecorderName, not in the order the tokens appear. Example: "$DeviceName$ fired {x}
            // by $RuleName$" becomes "{1} fired {{x}} by {0}" with aliases [RuleName, DeviceName].
            // String.Replace replaces every occurrence, so a token used twice maps to one index.
            int index = 0;
            if (text.IndexOf(@"$RuleName$", StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = text.Replace(@"$RuleName$", @"{" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
                aliases.Add(AliasType.RuleName);
                index++;
            }
            if (text.IndexOf(@"$TriggerTime$", StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = text.Replace(@"$TriggerTime$", @"{" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
                aliases.Add(AliasType.TriggerTime);
                index++;
            }
            if (text.IndexOf(@"$EventName$", StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = text.Replace(@"$EventName$", @"{" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
                aliases.Add(AliasType.EventName);
                index++;
            }
            if (text.IndexOf(@"$DeviceName$", StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = text.Replace(@"$DeviceName$", @"{" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
                aliases.Add(AliasType.DeviceName);
                index++;
            }
            if (text.IndexOf(@"$RecorderName$", StringComparison.OrdinalIgnoreCase) != -1)
            {
                text = text.Replace(@"$RecorderName$", @"{" + index.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}");
                aliases.Add(AliasType.RecorderName);
                index++;
            }

            if (aliases.Count > 0)
            {
                _replaceAliases = (AliasType[])aliases.ToArray(typeof(AliasType));
            }
            // Without placeholders the untouched text is kept, because only String.Format would
            // turn the doubled braces back into single ones, and Execute skips it in that case.
            _text = aliases.Count > 0 ? text : plainText;
            _auditAndSystemLogger = auditAndSystemLogger;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException(nameof(triggerEvent));
            }
            // While the rule log is disabled the action does nothing, and none of the lookups
            // below run.
            if (ServerLogManager.IsLogEnabled(LogType.RuleLog))
            {
                SourceType sourceType = _server.ConfigurationLookup.FindEventSourceTypeFromEventTypeID(triggerEvent.EventTypeId);
                Subtype subtype = _server.ConfigurationLookup.FindEventSourceSubtypeFromEventTypeID(triggerEvent.EventTypeId);
                string sourceName = _server.ConfigurationLookup.FindSourceDisplayName(triggerEvent.SourceId, sourceType);

                // RuleName
                string ruleName = string.Empty;
                // If the rule name lookup throws, the name stays empty and the entry is still
                // written; only OutOfMemoryException is rethrown.
                try
                {
                    ruleName = ConfigurationDataManager.FindRuleNameByRuleId(_ruleID);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                Guid eventGeneratorId = Guid.Empty;
                EventGeneratorType eventGeneratorType = EventGeneratorType.Unknown;
                string eventGeneratorName = string.Empty;
                if (triggerEvent.Definition != null)
                {
                    // Generator id
                    if (!string.IsNullOrEmpty(triggerEvent.Definition.GeneratorID))
                    {
                        // An unparsable generator id leaves Guid.Empty instead of failing the
                        // entry; the generator-type parse below likewise keeps Unknown when it
                        // fails.
                        try
                        {
                            eventGeneratorId = new Guid(triggerEvent.Definition.GeneratorID);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }

                    // Generator type
                    if (!string.IsNullOrEmpty(triggerEvent.Definition.GeneratorType))
                    {
                        try
                        {
                            // This Enum.Parse overload matches names case-sensitively and also
                            // accepts numeric strings.
                            eventGeneratorType = (EventGeneratorType)Enum.Parse(typeof(EventGeneratorType), triggerEvent.Definition.GeneratorType);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }

                    // Generator name
                    eventGeneratorName = triggerEvent.Definition.GeneratorName;
                }

                // Event name
                string eventName = _server.ConfigurationLookup.FindEventDisplayNameFromEventTypeID(triggerEvent.EventTypeId, Resources.EventNameUnknown);

                string processedText = _text;
                if (_replaceAliases != null)
                {
                    System.Collections.ArrayList formatArgs = new System.Collections.ArrayList();
                    // Each case adds exactly one argument, so formatArgs holds one entry per alias
                    // and argument i fills placeholder {i}.
                    for (int i = 0; i < _replaceAliases.Length; i++)
                    {
                        string itemName = ITEMNOTFOUND;

                        switch (_replaceAliases[i])
                        {
                            case AliasType.RecorderName:
                                // The recorder name is looked up only for recorder or device
                                // sources; any other source type yields "(?)".
                                if (sourceType == SourceType.Recorder || sourceType == SourceType.Device)
                                {
                                    itemName = _server.ConfigurationLookup.FindSourceDisplayName(triggerEvent.SourceId, SourceType.Recorder);
                                }
                                formatArgs.Add(itemName);
                                break;
                            case AliasType.RuleName:
                                formatArgs.Add(ruleName);
                                break;
                            case AliasType.TriggerTime:
                                // The time is turned into text here with the current culture, so
                                // the invariant culture given to String.Format later does not
                                // change it.
                                formatArgs.Add(triggerEvent.Time.ToString(System.Globalization.CultureInfo.CurrentCulture));
                                break;
                            case AliasType.EventName:
                                formatArgs.Add(eventName);
                                break;
                            case AliasType.DeviceName:
                                // A device name is looked up only for layout sources, or for
                                // view-item events from a view-item generator; an empty name found
                                // there also falls back to "(?)".
                                if (sourceType == SourceType.Layout || (eventGeneratorType == EventGeneratorType.ViewItem && subtype == Subtype.ViewItem))
                                {
                                    string viewItemName = _server.ConfigurationLookup.FindDeviceDisplayName(triggerEvent.SourceId);
                                    if (viewItemName.Length > 0)
                                    {
                                        itemName = viewItemName;
                                    }
                                }
                                formatArgs.Add(itemName);
                                break;
                        }
                    }
                    // Literal braces of the configured text were doubled in the constructor, so
                    // only the placeholders are format items.
                    processedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, processedText, formatArgs.ToArray());
                }

                // The same processed text is recorded twice: as a LogEntryRule in the server log
                // manager and through the audit and system logger below.
                var entryRule = new LogEntryRule(LogEntryId.GenericRule,
                    Environment.MachineName,
                    triggerEvent.SourceId,
                    sourceType,
                    sourceName,
                    triggerEvent.EventTypeId,
                    eventName,
                    ruleName,
                    eventGeneratorId,
                    eventGeneratorType,
                    eventGeneratorName,
                    processedText);
                ServerLogManager.Instance.AddLogEntry(entryRule);
                // The message is passed as a lambda that returns the string already formatted
                // above.
                _auditAndSystemLogger.RuleLog(
                    LogEntryId.GenericRule,triggerEvent.SourceId,sourceName, sourceType, triggerEvent.EventTypeId, eventName,
                           eventGeneratorId, eventGeneratorType.ToString(), eventGeneratorName,
                           ruleName, Environment.MachineName, () => processedText);
            }
        }
    }
}
