using System;
using System.Collections;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.ServerLog;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Used by the engine to execute a log server entry rule action
    /// </summary>
    internal sealed class LogServerEntryRuleAction : RecorderRuleActionBase
    {
        private Recorder _recorder;
        private string _text;
        private LogEntryAlias.AliasType[] _replaceAliases = null;
        private Guid _ruleID;

        /// <summary>
        /// Logger that is used to save log messages to including localization
        /// </summary>
        private readonly ILocalizedLogger _auditAndSystemLogger;

        /// <summary>Constructs an instance of <see cref="LogServerEntryRuleAction"/> with the specified parameters</summary>
        /// <param name="ruleEngine">The rule engine that owns this rule action</param>
        /// <param name="recorder">The recorder this rule action is associated with</param>
        /// <param name="ruleId">The ID of the rule that has this action</param>
        /// <param name="text">The text to be written into the log</param>
        /// <param name="auditAndSystemLogger">
        /// Logger that is used to save log messages to audit and system log decorated by localization
        /// </param>
        public LogServerEntryRuleAction(IRuleEngine ruleEngine, Recorder recorder, Guid ruleId, string text, ILocalizedLogger auditAndSystemLogger)
            : base(ruleEngine)
        {
            _ruleID = ruleId;
            _recorder = recorder;

            // The placeholders are turned into numbered format items once, here, so each execution
            // only has to fill in values. Each token found takes the next free index in a fixed
            // order, and its alias is added at the same position, so index N in the text and entry
            // N in the alias list always match.
            ArrayList al = new ArrayList();
            int i = 0;
            // Literal braces are doubled so that string.Format in Execute writes them as they are.
            string plainText = text;
            text = text.Replace("{", "{{").Replace("}", "}}");

            // Example: "$DeviceName$ by $RuleName$" becomes "{1} by {0}" with aliases [RuleName,
            // DeviceName], because RuleName is checked first. A token that is used twice gets the
            // same index each time, since Replace swaps every occurrence.
            if (text.IndexOf("$RuleName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$RuleName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                al.Add(LogEntryAlias.AliasType.RuleName);
                i++;
            }
            if (text.IndexOf("$TriggerTime$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$TriggerTime$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                al.Add(LogEntryAlias.AliasType.TriggerTime);
                i++;
            }
            if (text.IndexOf("$EventName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$EventName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                al.Add(LogEntryAlias.AliasType.EventName);
                i++;
            }
            if (text.IndexOf("$DeviceName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$DeviceName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                al.Add(LogEntryAlias.AliasType.DeviceName);
                i++;
            }
            if (text.IndexOf("$RecorderName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$RecorderName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                al.Add(LogEntryAlias.AliasType.RecorderName);
                i++;
            }

            // If no tokens are found, the alias list stays null and Execute logs the text without
            // calling string.Format. Literal braces in such a text are therefore never treated as
            // format items.
            if (al.Count > 0)
                _replaceAliases = (LogEntryAlias.AliasType[])al.ToArray(typeof (LogEntryAlias.AliasType));

            _text = al.Count > 0 ? text : plainText;
            _auditAndSystemLogger = auditAndSystemLogger;
        }

        /// <summary>
        /// Execute the rule action.
        /// </summary>
        /// This method must be implemented by a rule action.
        /// <param name="expandedActionTargets">
        /// The action targets that this rule action should be executed on, if relevant for the specific rule action.
        /// If <see cref="HandlesAllActionTargets"/> returns <see langword="true"/> then this parameter will be <see langword="null"/>.
        /// </param>
        /// <param name="triggerEvent">The event that triggered the rule action execution.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // Global events carry no source to name, so nothing is logged for them.
            if (triggerEvent.IsGlobal)
            {
                return;
            }

            // All name lookups and formatting are skipped unless the text log is enabled.
            if (RecorderLogManager.IsLogEnabled(LogType.RuleLog))
            {
                // An unknown event type falls back to EventConfigurationInfo.None, so the
                // SourceType and DisplayName reads below are never made on a null value.
                var eventConfig = _recorder.ConfigurationDatasetHolder.QueryEventConfigurationInfo(triggerEvent.EventTypeId) ?? EventConfigurationInfo.None;
                string sourceName = _recorder.ConfigurationDatasetHolder.FindSourceDisplayName(triggerEvent.SourceId, eventConfig.SourceType);
                string ruleName = _recorder.ConfigurationDatasetHolder.FindRuleDisplayName(_ruleID);

                string processedText = _text;
                if (_replaceAliases != null)
                {
                    var parameters = new ArrayList();
                    // The parameters must be added in the same order as the aliases, because alias
                    // position i fills format item {i}.
                    for (int i = 0; i < _replaceAliases.Length; i++)
                    {
                        switch (_replaceAliases[i])
                        {
                            case LogEntryAlias.AliasType.RecorderName:
                                parameters.Add(_recorder.DisplayName);
                                break;
                            case LogEntryAlias.AliasType.RuleName:
                                parameters.Add(ruleName);
                                break;
                            case LogEntryAlias.AliasType.TriggerTime:
                                // The trigger time is formatted with the current culture. The
                                // format call below uses the invariant culture, but that only
                                // affects the numeric indexes.
                                parameters.Add(triggerEvent.Time.ToString(CultureInfo.CurrentCulture));
                                break;
                            case LogEntryAlias.AliasType.EventName:
                                parameters.Add(eventConfig.DisplayName);
                                break;
                            case LogEntryAlias.AliasType.DeviceName:
                                {
                                    // The device name is "(?)" when the event source is not a
                                    // device or when the lookup returns an empty string.
                                    string deviceName = ITEMNOTFOUND;
                                    if (eventConfig.SourceType == SourceType.Device)
                                    {
                                        string names = _recorder.ConfigurationDatasetHolder.FindDeviceDisplayName(triggerEvent.SourceId);
                                        if (names.Length > 0)
                                            deviceName = names;
                                    }
                                    parameters.Add(deviceName);
                                    break;
                                }
                        }
                    }

                    // The stored text is used as the format string. Braces that were in the
                    // configured text itself were doubled in the constructor, so they stay literal.
                    processedText = string.Format(CultureInfo.InvariantCulture, processedText, parameters.ToArray());
                }

                // These defaults are logged when the event has no definition or when its generator
                // fields are missing or do not parse.
                Guid generatorId = Guid.Empty;
                EventGeneratorType generatorType = EventGeneratorType.DRARIVEL;
                string generatorName = string.Empty;
                if (triggerEvent.Definition != null)
                {
                    if (!string.IsNullOrEmpty(triggerEvent.Definition.GeneratorID))
                    {
                        // A GeneratorID that is not a valid Guid leaves generatorId as Guid.Empty.
                        // Only OutOfMemoryException is passed on.
                        try
                        {
                            generatorId = new Guid(triggerEvent.Definition.GeneratorID);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }

                    if (!string.IsNullOrEmpty(triggerEvent.Definition.GeneratorType))
                    {
                        // An unrecognised GeneratorType name leaves the DRARIVELPlugin default in
                        // place. Enum.Parse here is case-sensitive.
                        try
                        {
                            generatorType =
                                (EventGeneratorType)
                                Enum.Parse(typeof (EventGeneratorType), triggerEvent.Definition.GeneratorType);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                        }
                    }

                    generatorName = triggerEvent.Definition.GeneratorName;
                }

                LogEntryRule logEntry = new LogEntryRule(
                    LogEntryId.GenericRule,
                    _recorder.DisplayName,
                    triggerEvent.SourceId,
                    eventConfig.SourceType,
                    sourceName,
                    triggerEvent.EventTypeId,
                    eventConfig.DisplayName,
                    ruleName,
                    generatorId,
                    generatorType,
                    generatorName,
                    processedText);

                // The same entry is written to the server log and to the audit/system logger. The
                // text is passed to the latter as a delegate, so it is only taken if that logger
                // uses it.
                RecorderLogManager.Instance.AddLogEntry(logEntry);
                _auditAndSystemLogger.RuleLog(
                    LogEntryId.GenericRule,
                    triggerEvent.SourceId,
                    sourceName,
                    eventConfig.SourceType,
                    triggerEvent.EventTypeId,
                    eventConfig.DisplayName,
                    generatorId,
                    generatorType.ToString(),
                    generatorName,
                    ruleName,
                    _recorder.DisplayName,
                    () => processedText);
            }
        }

        private const string ITEMNOTFOUND = "(?)";
    }
}
