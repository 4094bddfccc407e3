/*
 * Creates and runs a rule action that starts archiving for a list of archive storages. The factory
 * turns the ArchiveIds parameter into a Guid array. On execution, the action logs all the ids,
 * then sends one ActivateArchivingCommand per id through the command processor, except for the
 * skipped global-event case below.
 */
using System;
using System.Linq;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.Command;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.ActivateArchiving", "15C687B2-BB44-4F09-8FC4-3C564EC9AAEC", ActionTargetType.None)]
    internal sealed class ActivateArchivingRuleActionFactory : RuleActionFactoryBase
    {
        public ActivateArchivingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var archiveStorageIds = RuleActionFactoryBase.BuildGuidArray(RuleActionFactoryBase.GetActionParameterByName(actionNode, "ArchiveIds"));

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new ActivateArchivingRuleAction(ruleEngine, archiveStorageIds);
        }
    }

    internal sealed class ActivateArchivingRuleAction : RecorderRuleActionBase
    {
        private Guid[] archiveStorageIds;

        public ActivateArchivingRuleAction(IRuleEngine ruleEngine, Guid[] archiveStorageIds) : base(ruleEngine)
        {
            this.archiveStorageIds = archiveStorageIds;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }
            RuleEngine.Logger.LogInformation("ActivateArchivingRuleAction, Executing action. ArchiveIds={ArchiveIds}", String.Join(",", this.archiveStorageIds.Select(g => g.ToString()).ToArray()));
            foreach (var archiveStorageId in this.archiveStorageIds)
            {
                // This lookup decides whether this recorder owns the archive. A null result is
                // treated the same as an archive owned by another recording server.
                var config = Recorder.Instance.ConfigurationDatasetHolder.QueryDatabaseStorageConfigurationBanksByArchive(archiveStorageId);
                if (config == null || Recorder.Instance.RecorderId != config.RecordingStorage.RecordingServerId)
                {
                    // For an archive this recorder does not own, a global event skips the command
                    // and a non-global event still sends it. Archives owned by this recorder
                    // always get the command.
                    if (triggerEvent.IsGlobal)
                    {
                        Recorder.Instance.Logger.LogInformation($"Skip sending ActivateArchiving command to the server because event is global.");
                        continue;
                    }
                }

                var command = new ActivateArchivingCommand(archiveStorageId);
                // A new NullResponseSink is created for each command, so the command's response is
                // not returned to the rule.
                CommandProcessor.ProcessAsync(command, Recorder.Instance.RecorderCallContextInfo, new NullResponseSink());
            }
        }
    }
}
