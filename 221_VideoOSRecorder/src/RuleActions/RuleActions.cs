/*
 * Holds the recorder's rule actions: one that sends SNMP traps, plus factory and action pairs for
 * setting bookmarks, switching device outputs, and pushing matrix views, video wall presets and
 * monitor views. Each factory reads named parameters from the rule's action XML node, parses the
 * execution delay through the base class, and builds an action holding only the values that action
 * needs. The rule engine later calls Execute on an action with the expanded targets and the
 * trigger event. The device-targeted actions gather target Guids from Device-type targets, and
 * most actions do nothing for global events. The bookmark action turns its header and description
 * into format templates once, at construction, and fills them in for each event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Xml;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Properties;
using VideoOS.Rules.Interfaces;
using VideoOS.RecorderService.PPOutboundInterface;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Rule action for SNMPTrap
    /// </summary>
    internal sealed class SendSNMPTrapRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// Gives the SNMP action its configuration lookups (event info and source display names)
        /// and the SNMP manager that traps are queued on.
        /// </summary>
        private Recorder _recorder;

        public SendSNMPTrapRuleAction(IRuleEngine ruleEngine, Recorder recorder) : base(ruleEngine)
        {
            this._recorder = recorder;
        }

        /// <summary>
        /// Builds one SNMP trap document per trigger event. The message starts as the source type
        /// plus the optional source name. ResolveIdAndMessage then picks the specific trap id and
        /// may replace or prefix the message. The message is cut to 1024 characters and wrapped in
        /// two variable bindings, and the finished XML is handed to the recorder's SNMP manager.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }
            string varBinds = string.Empty;
            string specificId = string.Empty;
            string trapXml = string.Empty;
            string message = string.Empty;
            string sourceName = string.Empty;
            // Events without a definition, or whose definition has no name, produce no trap at
            // all; this check runs before any configuration lookup.
            if (triggerEvent.Definition == null || string.IsNullOrEmpty(triggerEvent.Definition.Name))
            {
                return;
            }
            // A null lookup falls back to EventConfigurationInfo.None, so reading SourceType below
            // cannot hit a null reference.
            EventConfigurationInfo eventConfigInfo = _recorder.ConfigurationDatasetHolder.QueryEventConfigurationInfo(triggerEvent.EventTypeId) ?? EventConfigurationInfo.None;
            sourceName = _recorder.ConfigurationDatasetHolder.FindSourceDisplayName(triggerEvent.SourceId, eventConfigInfo.SourceType);
            message = string.Format(CultureInfo.InvariantCulture, Resources.SNMPSourceType, eventConfigInfo.SourceType);
            if (!string.IsNullOrEmpty(sourceName))
            {
                AppendMessage(ref message, string.Format(CultureInfo.InvariantCulture, Resources.SNMPSourceName, sourceName));
            }

            // A false result only causes a warning: the trap is still built and queued, with
            // whatever specific id was resolved (null or empty is formatted as an empty
            // specificTrapId element), and the database metadata is not appended.
            if (!ResolveIdAndMessage(triggerEvent, ref specificId, ref message))
            {
                Recorder.Instance.Logger.LogWarning("SendSNMPTrapRuleAction: unknown event type");
            }

            // Keeps the message at 1024 characters at most: a 1030-character message keeps its
            // first 1021 characters plus "...", giving exactly 1024. The limit applies before XML
            // escaping, so the escaped text in the document can be longer.
            if (message.Length > 1024)
            {
                message = message.Remove(1021);
                message += "...";
            }

            // Two bindings are concatenated in order. The integer one sits under the configured
            // OID prefix plus ".1.2.4.1.1" and carries this process's instance id. The string one
            // sits under the prefix plus ".1.2.2" and carries the message, escaped with
            // SecurityElement.Escape so characters such as < and & cannot break the surrounding
            // XML.
            varBinds = string.Format(CultureInfo.InvariantCulture, IntegerTypeVarBinding, RecorderConfig.ConcreteInstance.SNMP.OidPrefix + ".1.2.4.1.1", "ASN_INTEGER", RecorderProcessParameters.Instance.InstanceId) +
                       string.Format(CultureInfo.InvariantCulture, StringTypeVarBinding, RecorderConfig.ConcreteInstance.SNMP.OidPrefix + ".1.2.2", "ASN_OCTETSTRING", SecurityElement.Escape(message));
            // Slot {0} of the trap template receives the specific trap id and slot {1} receives
            // the concatenated bindings.
            trapXml = string.Format(CultureInfo.InvariantCulture, TrapXml, specificId, varBinds);
            // With no SNMP manager, the built trap is dropped without any log entry.
            if (_recorder.SNMPManager != null)
            {
                _recorder.SNMPManager.AddSNMPTrap(trapXml);
            }
        }

        /// <summary>
        /// Chooses the specific trap id from the definition's generator type. "External" gets "1"
        /// and its message is replaced by the formatted event name, which drops the source text
        /// built earlier. "DriverDevice" and "DriverHardware" get "32" and keep the source text
        /// after the event name. Any other type is mapped through BuiltInEventTypes. Returns false,
        /// with the message unchanged from that point on, when no id results.
        /// </summary>
        private static bool ResolveIdAndMessage(TriggerEvent triggerEvent, ref string specificId, ref string message)
        {
            if (triggerEvent.Definition.GeneratorType == "External")
            {
                specificId = "1"; // User defined event
                message = string.Format(CultureInfo.InvariantCulture, Resources.SNMPEventName, triggerEvent.Definition.DisplayName);
            }
            else if ((triggerEvent.Definition.GeneratorType == "DriverDevice") ||
                    (triggerEvent.Definition.GeneratorType == "DriverHardware"))
            {
                // hardware/Device events with user configured name
                specificId = "32";
                // For example, with formatted event name E and existing message S, the message
                // becomes "E; S", so the event name comes first for device and hardware events.
                message = string.Format(CultureInfo.InvariantCulture, Resources.SNMPEventName, triggerEvent.Definition.DisplayName) + "; " + message;
            }
            else
            {
                // mapping of system events
                specificId = BuiltInEventTypes.GetServerSNMPId(triggerEvent.EventTypeId);
            }

            // Only the built-in mapping can yield an empty id here, because the first two branches
            // always assign a literal.
            if (string.IsNullOrEmpty(specificId))
            {
                // built-in event types without specific ids
                return false;
            }

            // The bank name and bank path entries are looked up independently; each one found is
            // appended, name before path, each with the "; " separator.
            if (triggerEvent.MetaData != null)
            {
                EventMetaData result;
                if (triggerEvent.MetaData.TryGetValue(KnownMetaDataNames.BankName, out result))
                {
                    AppendMessage(ref message, string.Format(CultureInfo.InvariantCulture, Resources.SNMPDatabaseName, result.GetValueAsString()));

                }
                if (triggerEvent.MetaData.TryGetValue(KnownMetaDataNames.BankPath, out result))
                {
                    AppendMessage(ref message, string.Format(CultureInfo.InvariantCulture, Resources.SNMPBankPath, result.GetValueAsString()));
                }
            }
            return true;
        }

        /// <summary>
        /// Joins with "; ", so "A" appended with "B" gives "A; B"; every part of the trap message
        /// is chained this way.
        /// </summary>
        private static void AppendMessage(ref string dest, string src)
        {
            dest = dest + "; " + src;
        }

        /// <summary>
        /// Templates for the trap document. The message is inserted into them as XML-escaped text.
        /// </summary>
        public const string StringTypeVarBinding = "<variableBinding><name>{0}</name><value type=\"{1}\"><string>{2}</string></value></variableBinding>";
        /// <summary>
        /// The value in {2} is inserted as-is, so it must already be a valid integer literal for
        /// the trap document; here it is the process instance id.
        /// </summary>
        public const string IntegerTypeVarBinding = "<variableBinding><name>{0}</name><value type=\"{1}\"><integer>{2}</integer></value></variableBinding>";
        /// <summary>
        /// The generic trap id is fixed as enterprise-specific, so receivers tell events apart only
        /// by the specific trap id in {0} and the bindings in {1}.
        /// </summary>
        public const string TrapXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                      "<snmpTrap>" +
                                      "<genericTrapId>SNMP_GENERICTRAP_ENTERSPECIFIC</genericTrapId>" +
                                      "<specificTrapId>{0}</specificTrapId>" +
                                      "<variableBindingsList>{1}</variableBindingsList>" +
                                      "</snmpTrap>";
    }

    #region SetBookmarkRuleAction

    /// <summary>
    /// Factory class for the SetBookmarkRuleAction class
    /// </summary>
    [RuleActionFactory("VideoOS.SetBookmark", "7CA4F91E-5F3F-4a52-8FF0-4A60A391B416", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetBookmarkRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleActionDataProvider">Rule action data provider</param>
        public SetBookmarkRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <exclude/>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // The subrule must be non-null because its parent rule's ID is stored in the action
            // and later used to look up the rule name.
            if (subRule == null)
            {
                throw new ArgumentNullException("subRule");
            }

            // Only Header gets an explicit check with a configuration error; Description,
            // TimeBefore and TimeAfter are read through InnerText below, so the action XML must
            // contain them too.
            XmlNode headerNode = GetActionParameterByName(actionNode, "Header");
            if (headerNode == null)
            {
                throw new RuleConfigurationException("Header parameter for SetBookmark action was not found");
            }
            XmlNode descriptionNode = GetActionParameterByName(actionNode, "Description");
            XmlNode timeBeforeNode = GetActionParameterByName(actionNode, "TimeBefore");
            XmlNode timeAfterNode = GetActionParameterByName(actionNode, "TimeAfter");
            // The parsed delay is passed on to the base action, which holds it as the wait before
            // Execute runs.
            TimeSpan delay = ParseDelay(actionNode);

            // The data provider must implement ISecretRecorderRuleActionDataProvider; otherwise
            // this cast throws InvalidCastException.
            Recorder recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            // TimeBefore and TimeAfter are whole seconds parsed with the invariant culture: "10"
            // becomes a 10-second span, while a value like "2.5" makes Convert.ToInt32 throw
            // FormatException.
            return new SetBookmarkRuleAction(ruleEngine, recorder, subRule.ParentRule.ID, headerNode.InnerText, descriptionNode.InnerText,
                TimeSpan.FromSeconds(Convert.ToInt32(timeBeforeNode.InnerText, CultureInfo.InvariantCulture)),
                TimeSpan.FromSeconds(Convert.ToInt32(timeAfterNode.InnerText, CultureInfo.InvariantCulture)),
                delay);
        }
    }

    /// <summary>
    /// Sends one bookmark request that covers every device target of an event, with a header and
    /// description whose $...$ tokens are filled in from the trigger event.
    /// </summary>
    internal sealed class SetBookmarkRuleAction : RecorderRuleActionBase
    {
        private Recorder recorder;
        private Guid ruleID;
        /// <summary>
        /// Prepared templates for header and description, built once in the constructor so that
        /// Execute only resolves values and formats them.
        /// </summary>
        private TextReplaceInfo headerInfo;
        private TextReplaceInfo descriptionInfo;
        private TimeSpan timeBefore;
        private TimeSpan timeAfter;

        /// <summary>
        /// Text used for $DeviceName$ when the event's source is not a device or the device name is
        /// empty.
        /// </summary>
        private const string ITEMNOTFOUND = "(?)";

        /// <summary>
        /// Text holds composite-format slots; the alias at index n of ReplaceAliases supplies the
        /// value for slot {n}. ReplaceAliases is null when the text has no tokens.
        /// </summary>
        private struct TextReplaceInfo
        {
            public string Text;
            public BookmarkEntryAlias.AliasType[] ReplaceAliases;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleEngine">Rule Engine</param>
        /// <param name="recorder">Recorder</param>
        /// <param name="ruleId">Rule id</param>
        /// <param name="header">Bookmark header</param>
        /// <param name="description">Bookmark description</param>
        /// <param name="timeBefore">How far back in time should the bookmark start</param>
        /// <param name="timeAfter">How far forward in time should the bookmark end</param>
        /// <param name="delay">Delay before action is executed</param>
        public SetBookmarkRuleAction(IRuleEngine ruleEngine, Recorder recorder, Guid ruleId, string header, string description, TimeSpan timeBefore, TimeSpan timeAfter, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            ruleID = ruleId;
            this.recorder = recorder;
            // Header and description must be non-null, because PrepareTextReplace calls IndexOf on
            // them.
            headerInfo = PrepareTextReplace(header);
            descriptionInfo = PrepareTextReplace(description);
            this.timeBefore = timeBefore;
            this.timeAfter = timeAfter;
        }

        /// <summary>
        /// Indicates that this rule action always handles all action targets for a given type in one call to <see cref="VideoOS.Rules.Interfaces.IRuleAction.Execute"/>.
        /// Specifically this means that action targets won't be split out in to multiple invocations based on the maximum number of allowed action targets for the given type.
        /// </summary>
        /// <value><c>true</c> if all action targets are passed in one call to <see cref="VideoOS.Rules.Interfaces.IRuleAction.Execute"/>; otherwise, <c>false</c>.</value>
        public override bool HandlesAllActionTargets
        {
            // Returning true makes the engine pass all targets in one call, which is what lets
            // Execute send a single bookmark request for all cameras.
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Executes this rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets to execute this action against with all group action targets expanded in to its contained action targets.
        /// </param>
        /// <param name="triggerEvent">The event that triggered this action.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
            {
                throw new ArgumentNullException("expandedActionTargets");
            }

            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Global events are not tied to a source, so no bookmark is written for them.
            if (triggerEvent.IsGlobal)
            {
                return;
            }
            // Only Device-type targets contribute ids; duplicate ids are kept as they come.
            List<Guid> cameraIds = new List<Guid>();
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid id in actionTarget.TargetItems)
                    {
                        cameraIds.Add(id);
                    }
                }
            }
            // With no device ids, no bookmark request is made and the templates are not filled in.
            if (cameraIds.Count > 0)
            {
                string bookmarkHeader = DoTextReplace(headerInfo, triggerEvent);
                string bookmarkDescription = DoTextReplace(descriptionInfo, triggerEvent);
                // The bookmark is anchored at the trigger event's time, with the configured spans
                // before and after it.
                Recorder.Instance.CommunicationManager.AddBookmarkAsync(cameraIds.ToArray(), bookmarkHeader, bookmarkDescription, triggerEvent.Time, this.timeBefore, this.timeAfter);
            }
        }

        /// <summary>
        /// Swaps each supported $Token$ for a numbered slot and records which alias fills that
        /// slot. Numbers follow the fixed check order, not the token's position in the text:
        /// "$DeviceName$ at $TriggerTime$" becomes "{1} at {0}" with aliases [TriggerTime,
        /// DeviceName]. Replace changes every occurrence, so a repeated token shares one slot.
        /// </summary>
        private static TextReplaceInfo PrepareTextReplace(string text)
        {
            ArrayList aliases = new ArrayList();
            // Next free slot number; it goes up only for tokens actually found, so slots stay
            // contiguous from {0}.
            int i = 0;

            if (text.IndexOf("$RuleName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$RuleName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                aliases.Add(BookmarkEntryAlias.AliasType.RuleName);
                i++;
            }
            if (text.IndexOf("$TriggerTime$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$TriggerTime$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                aliases.Add(BookmarkEntryAlias.AliasType.TriggerTime);
                i++;
            }
            if (text.IndexOf("$EventName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$EventName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                aliases.Add(BookmarkEntryAlias.AliasType.EventName);
                i++;
            }
            if (text.IndexOf("$DeviceName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$DeviceName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                aliases.Add(BookmarkEntryAlias.AliasType.DeviceName);
                i++;
            }
            if (text.IndexOf("$RecorderName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$RecorderName$", "{" + i.ToString(CultureInfo.InvariantCulture) + "}");
                aliases.Add(BookmarkEntryAlias.AliasType.RecorderName);
                i++;
            }
            TextReplaceInfo res;
            res.Text = text;
            // A null alias list tells DoTextReplace to return the text without calling
            // string.Format.
            res.ReplaceAliases = null;
            if (aliases.Count > 0)
            {
                // ArrayList.ToArray with the first element's runtime type yields a typed array,
                // which the cast then turns into AliasType[].
                res.ReplaceAliases = (BookmarkEntryAlias.AliasType[])aliases.ToArray(aliases[0].GetType());
            }
            return res;
        }

        /// <summary>
        /// Resolves one value per alias in slot order and formats the template with them. Each of
        /// the five aliases that PrepareTextReplace can record adds exactly one value, so the value
        /// count matches the slot count.
        /// </summary>
        private string DoTextReplace(TextReplaceInfo textReplaceInfo, TriggerEvent triggerEvent)
        {
            string text = textReplaceInfo.Text;
            if (textReplaceInfo.ReplaceAliases != null)
            {
                ArrayList aliasValues = new ArrayList();
                for (int aliasIndex = 0; aliasIndex < textReplaceInfo.ReplaceAliases.Length; aliasIndex++)
                {
                    // Starts as the not-found marker; only the DeviceName branch reads it, and it
                    // overwrites it only when a non-empty device name is found.
                    string aliasValue = ITEMNOTFOUND;
                    switch (textReplaceInfo.ReplaceAliases[aliasIndex])
                    {
                        case BookmarkEntryAlias.AliasType.RecorderName:
                            aliasValues.Add(recorder.DisplayName);
                            break;
                        case BookmarkEntryAlias.AliasType.RuleName:
                            // The rule name is looked up on each execution by the rule id captured
                            // at construction, so a renamed rule shows its current display name.
                            aliasValues.Add(recorder.ConfigurationDatasetHolder.FindRuleDisplayName(ruleID));
                            break;
                        case BookmarkEntryAlias.AliasType.TriggerTime:
                            // The trigger time is formatted with the invariant culture, so
                            // bookmark text does not vary with the server's regional settings.
                            aliasValues.Add(triggerEvent.Time.ToString(CultureInfo.InvariantCulture));
                            break;
                        case BookmarkEntryAlias.AliasType.EventName:
                            {
                                // Falls back to EventConfigurationInfo.None when the event type is
                                // unknown, so DisplayName can be read without a null check.
                                EventConfigurationInfo eventConfigInfo = recorder.ConfigurationDatasetHolder.QueryEventConfigurationInfo(triggerEvent.EventTypeId) ?? EventConfigurationInfo.None;
                                aliasValues.Add(eventConfigInfo.DisplayName);
                                break;
                            }
                        case BookmarkEntryAlias.AliasType.DeviceName:
                            {
                                EventConfigurationInfo eventConfigInfo = recorder.ConfigurationDatasetHolder.QueryEventConfigurationInfo(triggerEvent.EventTypeId) ?? EventConfigurationInfo.None;
                                // Sources other than devices keep "(?)", as does a device whose
                                // display name is empty.
                                if (eventConfigInfo.SourceType == SourceType.Device)
                                {
                                    string deviceName = recorder.ConfigurationDatasetHolder.FindDeviceDisplayName(triggerEvent.SourceId);
                                    if (deviceName.Length > 0)
                                        aliasValue = deviceName;
                                }
                                aliasValues.Add(aliasValue);
                                break;
                            }
                        // Adds no value; PrepareTextReplace never records any alias outside the
                        // five handled above.
                        default:
                            break;
                    }

                }
                // Fills slot {n} with aliasValues[n]; for instance "{1} at {0}" with values [time,
                // name] gives "name at time".
                text = string.Format(CultureInfo.InvariantCulture, text, aliasValues.ToArray());
            }
            return text;
        }
    }
    #endregion

    #region SetDeviceOutputRuleAction

    /// <summary>
    /// Factory class for the SetDeviceOutputRuleAction class.
    /// </summary>
    [RuleActionFactory("VideoOS.SetDeviceOutput", "B8106540-F385-4087-A1FE-B690AB9EBBD9", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetDeviceOutputRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleActionDataProvider">Rule action data provider</param>
        public SetDeviceOutputRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <exclude/>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // State is the only required parameter; a missing one is a configuration error.
            XmlNode stateNode = GetActionParameterByName(actionNode, "State");
            if (stateNode == null)
            {
                throw new RuleConfigurationException("State parameter for SetDeviceOutput action was not found");
            }
            // Exact, case-sensitive match after trimming: only "On" gives true, while "on", "Off"
            // or any other text gives false.
            bool state = stateNode.InnerText.Trim() == "On" ? true : false;
            TimeSpan delay = ParseDelay(actionNode);

            // Needs the recorder engine, reached through the same provider cast, because outputs
            // are set on live device instances from its driver manager.
            Engine recorderEngine = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).RecorderEngine;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetDeviceOutputRuleAction(ruleEngine, recorderEngine, state, delay);
        }
    }

    /// <summary>
    /// Sets a fixed output state on each targeted device one at a time, logging and skipping any
    /// device that cannot be switched so the rest still get the state.
    /// </summary>
    internal sealed class SetDeviceOutputRuleAction : RecorderRuleActionBase
    {
        private Engine recorderEngine;
        private bool outputState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleEngine">Rule Engine</param>
        /// <param name="recorderEngine">Recorder Engine</param>
        /// <param name="outputState">The state of the output (true or false)</param>
        /// <param name="delay">Delay before action is executed</param>
        public SetDeviceOutputRuleAction(IRuleEngine ruleEngine, Engine recorderEngine, bool outputState, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.recorderEngine = recorderEngine;
            this.outputState = outputState;
        }

        /// <summary>
        /// Executes this rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets to execute this action against with all group action targets expanded in to its contained action targets.
        /// </param>
        /// <param name="triggerEvent">The event that triggered this action.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
            {
                throw new ArgumentNullException("expandedActionTargets");
            }
            // For each Device-type target id: devices that cannot be found, sit on read-only
            // hardware or are disabled are logged and skipped; the rest get the state under a lock
            // on the device object.
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid id in actionTarget.TargetItems)
                    {
                        Device device = recorderEngine.DriverManager.GetDeviceInstance(id);
                        if (device == null)
                        {
                            base.RuleEngine.Logger.LogWarning("Failed to set output state for device. Device not found. DeviceId: {DeviceId}", id);
                        }
                        else if (device.Hardware.IsReadOnly)
                        {
                            base.RuleEngine.Logger.LogInformation("Skipped setting output state for device. Hardware is read-only. DeviceId: {DeviceId}", id);
                        }
                        else if (!device.Enabled)
                        {
                            base.RuleEngine.Logger.LogInformation("Skipped setting output state for device. Device is disabled. DeviceId: {DeviceId}", id);
                        }
                        else
                        {
                            // Locks the device instance so this change is serialized with any
                            // other code that locks the same device object.
                            lock (device)
                            {
                                try
                                {
                                    // Checked inside the lock; continue leaves the lock and moves
                                    // on to the next id without setting anything.
                                    if (device.OutputHandler == null || device.OutputHandler.SetStateSupported == false)
                                    {
                                        base.RuleEngine.Logger.LogWarning("Unable to set output state for device. Device does not support setting the state. DeviceId: {DeviceId}", id);
                                        continue;
                                    }

                                    // true maps to Active and false to Inactive.
                                    IOState state = outputState ? IOState.Active : IOState.Inactive;
                                    device.OutputHandler.SetState(state);

                                }
                                catch (OutOfMemoryException)
                                {
                                    // Out-of-memory is rethrown, while other failures are logged
                                    // for that device alone so the loop goes on with the next one.
                                    throw;
                                }
                                catch (Exception ex)
                                {
                                    base.RuleEngine.Logger.LogWarning("Failed to set output state for device. DeviceId: {DeviceId}; Exception: {Exception}", id, ex);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region SetMatrixViewRuleAction
    /// <summary>
    /// Factory class for the SetMatrixViewRuleAction
    /// </summary>
    [RuleActionFactory("VideoOS.SetMatrixView", "9078AB88-C83E-41ee-B516-09E6F0702EF4", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetMatrixViewRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleActionDataProvider">Rule action data provider</param>
        public SetMatrixViewRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <exclude/>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // MatrixId is required; a missing node is reported as a configuration error.
            XmlNode matrixIdNode = GetActionParameterByName(actionNode, "MatrixId");
            if (matrixIdNode == null)
            {
                throw new RuleConfigurationException("Matrix parameter for CreateNotification action was not found");
            }

            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;

            // The id is trimmed and parsed as a Guid; malformed text throws FormatException when
            // the rule is loaded, not when it runs.
            return new SetMatrixViewRuleAction(ruleEngine, new Guid(matrixIdNode.InnerText.Trim()), delay);
        }
    }

    /// <summary>
    /// Rule action class for the SetMatrixViewRuleAction
    /// </summary>
    internal sealed class SetMatrixViewRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// Matrix that receives the camera list on each execution.
        /// </summary>
        private Guid _matrixId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleEngine">Rule Engine</param>
        /// <param name="matrixId">Matrix Id</param>
        /// <param name="delay">Delay before action is executed</param>
        public SetMatrixViewRuleAction(IRuleEngine ruleEngine, Guid matrixId, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            _matrixId = matrixId;
        }

        /// <summary>
        /// Indicates that this rule action always handles all action targets for a given type in one call to <see cref="VideoOS.Rules.Interfaces.IRuleAction.Execute"/>.
        /// Specifically this means that action targets won't be split out in to multiple invocations based on the maximum number of allowed action targets for the given type.
        /// </summary>
        /// <value><c>true</c> if all action targets are passed in one call to <see cref="VideoOS.Rules.Interfaces.IRuleAction.Execute"/>; otherwise, <c>false</c>.</value>
        public override bool HandlesAllActionTargets
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Executes this rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets to execute this action against with all group action targets expanded in to its contained action targets.
        /// </param>
        /// <param name="triggerEvent">The event that triggered this action.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
            {
                throw new ArgumentNullException("expandedActionTargets");
            }

            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Global events do nothing, the same as in the bookmark action.
            if (triggerEvent.IsGlobal)
            {
                return;
            }
            // Collects ids from Device-type targets only; with HandlesAllActionTargets true they
            // all arrive in this one call.
            List<Guid> cameraIds = new List<Guid>();
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid id in actionTarget.TargetItems)
                    {
                        cameraIds.Add(id);
                    }
                }
            }
            if (cameraIds.Count > 0)
            {
                // One call carries the matrix id and every collected camera id; nothing is sent
                // when no camera ids were found.
                Recorder.Instance.CommunicationManager.SetMatrixViewAsync(_matrixId, cameraIds.ToArray());
            }
        }
    }

    #endregion

    #region SetVideoWallPresetRuleAction

    /// <summary>
    /// Factory class for the SetVideoWallPresetRuleAction class.
    /// </summary>
    [RuleActionFactory("VideoOS.SetVideoWallPreset", "B4B7FE57-3161-4bc8-B994-94EBF6AFF7AE", ActionTargetType.None)]
    internal sealed class SetVideoWallPresetRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleActionDataProvider">Rule action data provider</param>
        public SetVideoWallPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <exclude/>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // VideoWallId gets an explicit check; PresetId below is read directly, so the action
            // XML must contain it as well.
            XmlNode videoWallIdNode = GetActionParameterByName(actionNode, "VideoWallId");
            if (videoWallIdNode == null)
            {
                throw new RuleConfigurationException("VideoWallId parameter for SetVideoWallPreset action was not found");
            }
            // Both ids are trimmed and parsed as Guids, and malformed text throws FormatException.
            Guid videoWallId = new Guid(videoWallIdNode.InnerText.Trim());
            Guid presetId = new Guid(GetActionParameterByName(actionNode, "PresetId").InnerText.Trim());
            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetVideoWallPresetRuleAction(ruleEngine, videoWallId, presetId, delay);
        }
    }

    /// <summary>
    /// Takes no targets, since its factory registers ActionTargetType.None; each non-global event
    /// applies the stored preset to the stored video wall.
    /// </summary>
    internal sealed class SetVideoWallPresetRuleAction : RecorderRuleActionBase
    {
        private Guid videoWallId;
        private Guid presetId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleEngine">Rule Engine</param>
        /// <param name="videoWallId">Video wall id</param>
        /// <param name="presetId">Preset id</param>
        /// <param name="delay">Delay before action is executed</param>
        public SetVideoWallPresetRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid presetId, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.presetId = presetId;
        }

        /// <summary>
        /// Executes this rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets to execute this action against with all group action targets expanded in to its contained action targets.
        /// </param>
        /// <param name="triggerEvent">The event that triggered this action.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            if (triggerEvent.IsGlobal)
            {
                return;
            }

            // Applies the ids fixed at construction; nothing from the trigger event is used apart
            // from the global check.
            Recorder.Instance.CommunicationManager.SetVideoWallPresetAsync(videoWallId, presetId);
        }
    }

    #endregion

    #region SetMonitorViewRuleAction

    /// <summary>
    /// Factory class for the SetMonitorViewRuleAction class.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMonitorView", "60597686-9140-4c37-984A-1B266A3F0FF0", ActionTargetType.None)]
    internal sealed class SetMonitorViewRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleActionDataProvider">Rule action data provider</param>
        public SetMonitorViewRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <exclude/>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Only VideoWallId gets an explicit check; MonitorId and ViewId are read directly
            // below, so the action XML must contain both.
            XmlNode videoWallIdNode = GetActionParameterByName(actionNode, "VideoWallId");
            if (videoWallIdNode == null)
            {
                throw new RuleConfigurationException("VideoWallId parameter for SetMonitorView action was not found");
            }
            // The three ids are trimmed and parsed as Guids; any malformed one throws
            // FormatException.
            Guid videoWallId = new Guid(videoWallIdNode.InnerText.Trim());
            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            Guid viewId = new Guid(GetActionParameterByName(actionNode, "ViewId").InnerText.Trim());
            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetMonitorViewRuleAction(ruleEngine, videoWallId, monitorId, viewId, delay);
        }
    }

    /// <summary>
    /// Takes no targets; each non-global event puts the stored view on the stored monitor of the
    /// stored video wall.
    /// </summary>
    internal sealed class SetMonitorViewRuleAction : RecorderRuleActionBase
    {
        private Guid videoWallId;
        private Guid monitorId;
        private Guid viewId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleEngine">Rule Engine</param>
        /// <param name="videoWallId">Video wall id</param>
        /// <param name="monitorId">Monitor id</param>
        /// <param name="viewId">View id</param>
        /// <param name="delay">Delay before action is executed</param>
        public SetMonitorViewRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid viewId, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.monitorId = monitorId;
            this.viewId = viewId;
        }

        /// <summary>
        /// Executes this rule action.
        /// </summary>
        /// <param name="expandedActionTargets">
        /// The action targets to execute this action against with all group action targets expanded in to its contained action targets.
        /// </param>
        /// <param name="triggerEvent">The event that triggered this action.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            if (triggerEvent.IsGlobal)
            {
                return;
            }

            // Sends the three ids captured at construction; the trigger event only decides whether
            // the call happens.
            Recorder.Instance.CommunicationManager.SetMonitorViewAsync(videoWallId, monitorId, viewId);
        }
    }
    #endregion
}
