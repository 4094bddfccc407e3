using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.Properties;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This factory makes it possible to create an SetBookmarkRuleAction that can be used in the Rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetBookmark", "7CA4F91E-5F3F-4a52-8FF0-4A60A391B416", VideoOS.Rules.Interfaces.ActionTargetType.MultiDevice, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetBookmarkRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetBookmarkRuleActionFactory"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="ruleActionDataProvider"/> is <see langword="null"/>.</exception> 
        public SetBookmarkRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.
        /// </summary>
        /// <param name="subRule">The <see cref="T:VideoOS.Rules.Interfaces.ISubRule"/> that owns the action.</param>
        /// <param name="actionNode">The xml node that represent the action.</param>
        /// <returns>An instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="subRule"/> is <see langword="null"/>.</exception> 
        /// <exception cref="RuleConfigurationException">If some parts of the action node could not be understood.</exception>
        /// <exception cref="XmlException">The actionNode argument contains invalid XML.</exception> 
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Check arguments.
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            // Header is the only parameter whose absence is reported as a configuration error; the
            // other three are dereferenced below without a null check.
            XmlNode headerNode = GetActionParameterByName(actionNode, "Header");
            if (headerNode == null)
                throw new RuleConfigurationException("Header parameter for SetBookmark action was not found");

            XmlNode descriptionNode = GetActionParameterByName(actionNode, "Description");
            // TimeBefore and TimeAfter hold whole seconds as invariant-culture integers, so "10"
            // becomes ten seconds and "1.5" makes Convert.ToInt32 throw a FormatException.
            XmlNode timeBeforeNode = GetActionParameterByName(actionNode, "TimeBefore");
            XmlNode timeAfterNode = GetActionParameterByName(actionNode, "TimeAfter");

            TimeSpan delay = ParseDelay(actionNode);

            // The cast assumes the data provider also implements
            // ISecretServerRuleActionDataProvider; any other provider fails here with an
            // InvalidCastException.
            Server localServer = ((ISecretServerRuleActionDataProvider)ruleActionDataProvider).Server;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;

            // At this point, everything is store in final variables
            SetBookmarkRuleAction setBookmarkRuleAction = new SetBookmarkRuleAction(ruleEngine, localServer, 
                subRule.ParentRule.ID,
                headerNode.InnerText,
                descriptionNode.InnerText,
                TimeSpan.FromSeconds(Convert.ToInt32(timeBeforeNode.InnerText, CultureInfo.InvariantCulture)),
                TimeSpan.FromSeconds(Convert.ToInt32(timeAfterNode.InnerText, CultureInfo.InvariantCulture)), delay);

            return setBookmarkRuleAction;
        }
    }

    /// <summary>
    /// This class encapsulates an action that will set a bookmark on the target devices.
    /// </summary>
    internal sealed class SetBookmarkRuleAction : RuleActionBase
    {
        private Server server;

        private Guid ruleID = Guid.Empty;

        /// <summary>
        /// Header and description templates are parsed once at construction, so each execution only
        /// fills in the placeholders.
        /// </summary>
        private TextReplaceInfo headerInfo;

        private TextReplaceInfo descriptionInfo;

        private TimeSpan timeBefore;
        private TimeSpan timeAfter;

        /// <summary>
        /// Text is a composite format string whose {n} placeholders index ReplaceAliases;
        /// ReplaceAliases is null when the template had no tags.
        /// </summary>
        private struct TextReplaceInfo
        {
            /// <summary>
            /// Text with possibly differently formatted replacements.
            /// </summary>
            public string Text;

            /// <summary>
            /// Collection of replace type to be replaced with.
            /// </summary>
            public BookmarkEntryAlias.AliasType[] ReplaceAliases;
        }
        /// <summary>
        /// Text passed to String.Format to indicate that a item was not found.
        /// </summary>
        private const string ITEMNOTFOUND = "(?)";

        /// <summary>
        /// Header and description must be non-null, because PrepareTextReplace calls IndexOf on
        /// them straight away.
        /// </summary>
        public SetBookmarkRuleAction(IRuleEngine ruleEngine, Server server, Guid ruleId, String header, String description, TimeSpan timeBefore, TimeSpan timeAfter, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.ruleID = ruleId;
            this.server = server;
            this.headerInfo = PrepareTextReplace(header);
            this.descriptionInfo = PrepareTextReplace(description);
            this.timeBefore = timeBefore;
            this.timeAfter = timeAfter;
        }

        /// <summary>
        /// Gets a value indicating whether this rule action affects all action targets at once, even when one or more action targets goes away.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if the action should be executed when all action targets have their time policy satisfied; 
        ///     <see langword="false"/> if the action should be executed when any action targets have their time policy satisfied.
        /// </value>
        /// <remarks>
        /// If the rule action is supposed to be executed against an action target, even when that action target goes away (due to the set in/out).
        /// this property should return <see langword="false"/>.
        /// This is the case for e.g. the Start and Stop recording rule actions.
        /// The opposite is the case for rule actions that act against an action target group.  If the action target group goes away, then the rule action should stop.
        /// For these rules, this properties should return <see langword="true"/>
        /// </remarks>
        public override bool HandlesAllActionTargets
        {
            // True makes the bookmark cover the whole expanded set of devices in one command.
            get { return true; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="expandedActionTargets">An actually resolved action target which has taken any set in/out into account.</param>
        /// <param name="triggerEvent">The event that triggered the rule, including the timestamp of the event.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="expandedActionTargets" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="triggerEvent" /> is <see langword="null" />.</exception>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // Check arguments.
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // Collect all device guids from the action targets.
            // Build up a list with all guids for devices.
            List<Guid> deviceGuids = new List<Guid>();

            // The call context is created before the target loop, so it is built even when no
            // device ends up being bookmarked.
            ICallContextInfo callContextInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
            foreach (ActionTarget target in expandedActionTargets)
            {
                // Only MultiDevice targets carry device ids; any other target type contributes
                // nothing.
                if (target.TargetType != ActionTargetType.MultiDevice)
                    continue;

                foreach (Guid id in target.TargetItems)
                {
                    // Ids are not de-duplicated, so a device reached through both a device id and
                    // a device group appears twice in the command.
                    deviceGuids.Add(id);
                }
            }

            // With no devices nothing is sent, and the header and description are never expanded.
            if (deviceGuids.Count > 0)
            {
                // Create SetBookmark command.
                string header = DoTextReplace(headerInfo, triggerEvent);
                string description = DoTextReplace(descriptionInfo, triggerEvent);

                AddBookmarkCommand addBookmarkCommand = new AddBookmarkCommand(deviceGuids.ToArray(), header, description,
                    triggerEvent.Time, timeBefore, timeAfter);
                // Fire and forget: the NullResponseSink discards the response, so a failed
                // bookmark is not reported back to the rule.
                CommandProcessor.ProcessAsync(addBookmarkCommand, callContextInfo, new NullResponseSink());
            }
        }

        /// <summary>
        /// Changes the formatting of $...$ tags to where they do not conflict with String.Format.
        /// Moves replacement types to an array.
        /// </summary>
        /// <param name="text">The formatted text.</param>
        /// <returns>A <see cref="TextReplaceInfo" /> with the reformatted text and array of replacement types.</returns>
        private static TextReplaceInfo PrepareTextReplace(string text)
        {
            // Numbers are handed out in the fixed order RuleName, TriggerTime, EventName,
            // DeviceName, RecorderName, whatever order the tags appear in the text. For
            // "$DeviceName$ at $TriggerTime$" TriggerTime becomes {0} and DeviceName {1}, giving
            // "{1} at {0}".
            ArrayList replacements = new ArrayList();
            int replacementIndex = 0;
            // RuleName
            if (text.IndexOf("$RuleName$", StringComparison.Ordinal) != -1)
            {
                // Replace swaps every occurrence, so a tag used twice shares one index and one
                // argument.
                text = text.Replace("$RuleName$", "{" + replacementIndex.ToString(CultureInfo.InvariantCulture) + "}");
                replacements.Add(BookmarkEntryAlias.AliasType.RuleName);
                replacementIndex++;
            }
            // TriggerTime
            if (text.IndexOf("$TriggerTime$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$TriggerTime$", "{" + replacementIndex.ToString(CultureInfo.InvariantCulture) + "}");
                replacements.Add(BookmarkEntryAlias.AliasType.TriggerTime);
                replacementIndex++;
            }
            // EventName
            if (text.IndexOf("$EventName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$EventName$", "{" + replacementIndex.ToString(CultureInfo.InvariantCulture) + "}");
                replacements.Add(BookmarkEntryAlias.AliasType.EventName);
                replacementIndex++;
            }
            // DeviceName
            if (text.IndexOf("$DeviceName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$DeviceName$", "{" + replacementIndex.ToString(CultureInfo.InvariantCulture) + "}");
                replacements.Add(BookmarkEntryAlias.AliasType.DeviceName);
                replacementIndex++;
            }
            // RecorderName
            if (text.IndexOf("$RecorderName$", StringComparison.Ordinal) != -1)
            {
                text = text.Replace("$RecorderName$", "{" + replacementIndex.ToString(CultureInfo.InvariantCulture) + "}");
                replacements.Add(BookmarkEntryAlias.AliasType.RecorderName);
                replacementIndex++;
            }

            // Any literal brace already in the template stays in the format string and reaches
            // string.Format unescaped.
            TextReplaceInfo replaceInfo;
            replaceInfo.Text = text;
            replaceInfo.ReplaceAliases = null;
            if (replacements.Count > 0)
                replaceInfo.ReplaceAliases = (BookmarkEntryAlias.AliasType[])replacements.ToArray(typeof(BookmarkEntryAlias.AliasType));

            return replaceInfo;
        }

        /// <summary>
        /// Substitutes the $...$ tags for properties in the system.
        /// </summary>
        /// <param name="textReplaceInfo">The <see cref="TextReplaceInfo" /> object holding the text and replace types.</param>
        /// <param name="triggerEvent">The source event.</param>
        /// <returns>The replaced text.</returns>
        private string DoTextReplace(TextReplaceInfo textReplaceInfo, TriggerEvent triggerEvent)
        {
            string replacedText = textReplaceInfo.Text;
            if (textReplaceInfo.ReplaceAliases != null)
            {
                ArrayList args = new ArrayList();
                for (int i = 0; i < textReplaceInfo.ReplaceAliases.Length; i++)
                {
                    // "(?)" is used only for DeviceName; every other case adds its own value and
                    // continues.
                    string replaceWith = ITEMNOTFOUND;

                    switch (textReplaceInfo.ReplaceAliases[i])
                    {
                        case VideoOS.Common.Integration.BookmarkEntryAlias.AliasType.RecorderName:
                            // RecorderName is the name of the machine running this server, not a
                            // name looked up in configuration.
                            args.Add(System.Environment.MachineName);
                            continue;

                        case VideoOS.Common.Integration.BookmarkEntryAlias.AliasType.RuleName:
                            string ruleName = ITEMNOTFOUND;
                            try
                            {
                                // A failed rule-name lookup is swallowed so the bookmark is still
                                // created with "(?)". OutOfMemoryException is rethrown so it is
                                // not hidden.
                                ruleName = ConfigurationDataManager.FindRuleNameByRuleId(this.ruleID);
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch
                            {
                            }
                            args.Add(ruleName);
                            continue;

                        case VideoOS.Common.Integration.BookmarkEntryAlias.AliasType.TriggerTime:
                            // Invariant culture keeps the timestamp text the same whatever the
                            // server locale is.
                            args.Add(triggerEvent.Time.ToString(CultureInfo.InvariantCulture));
                            continue;

                        case VideoOS.Common.Integration.BookmarkEntryAlias.AliasType.EventName:
                            args.Add(server.ConfigurationLookup.FindEventDisplayNameFromEventTypeID(triggerEvent.EventTypeId, Resources.EventNameUnknown));
                            continue;

                        case VideoOS.Common.Integration.BookmarkEntryAlias.AliasType.DeviceName:
                            // Only DeviceName drops out of the switch to the lookup below; the
                            // default case adds no argument.
                            break;

                        default:
                            continue;
                    }

                    // else, DeviceName
                    SourceType eventSourceType = server.ConfigurationLookup.FindEventSourceTypeFromEventTypeID(triggerEvent.EventTypeId);
                    // The device name is filled in only for events raised by a video source; for
                    // other sources it stays "(?)".
                    if (eventSourceType == SourceType.Device)
                    {
                        string displayName = server.ConfigurationLookup.FindDeviceDisplayName(triggerEvent.SourceId);
                        // An empty display name also falls back to "(?)".
                        if (displayName.Length > 0)
                            replaceWith = displayName;
                    }

                    args.Add(replaceWith);
                }

                // The arguments are added in ReplaceAliases order, so argument i matches
                // placeholder {i}.
                replacedText = string.Format(CultureInfo.InvariantCulture, replacedText, args.ToArray());
            }

            return replacedText;
        }
    }
}
