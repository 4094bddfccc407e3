/*
 * Registers a rule action that, when a rule fires for a non-global event, asks the server to start
 * archiving on each configured archive storage. The factory reads the archive ids once from the
 * action's XML, and the action keeps them. Execute then sends one command per id without waiting
 * for any reply.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Xml;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.ActivateArchiving", "15C687B2-BB44-4F09-8FC4-3C564EC9AAEC", ActionTargetType.None)]
    internal sealed class ActivateArchivingRuleActionFactory : RuleActionFactoryBase
    {
        public ActivateArchivingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            // The ids come from the action parameter named "ArchiveIds" and are fixed for the life
            // of the action.
            Guid[] ids = BuildGuidArray(GetActionParameterByName(actionNode, "ArchiveIds"));
            return new ActivateArchivingRuleAction(ruleEngine, ids);
        }
    }

    internal sealed class ActivateArchivingRuleAction : VideoOS.Rules.RuleActionBase
    {
        private Guid[] archiveStorageIds;
        public ActivateArchivingRuleAction(IRuleEngine ruleEngine, Guid[] archiveStorageIds)
            : base(ruleEngine)
        {
            this.archiveStorageIds = archiveStorageIds;
        }
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Logs the ids before the global-event check, so global events are still logged. For
            // example, ids {A, B} log "A,B"; an empty array logs an empty list.
            RuleEngine.Logger.LogInformation("ActivateArchivingRuleAction, Executing action. ArchiveIds={ArchiveIds}", string.Join(",", archiveStorageIds.Select(g=>g.ToString()).ToArray()));

            if (triggerEvent.IsGlobal)
            {
                // Global events produce no commands.
                Server.Instance.Logger.LogInformation("Skip sending ActivateArchiving command to the recorder because event is global.");
                return;
            }
            // One call context is created per execution and shared by every command in the loop.
            ICallContextInfo callContextInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
            foreach (Guid archiveId in archiveStorageIds)
            {
                ActivateArchivingCommand activateArchivingCommand = new ActivateArchivingCommand(archiveId);
                // Each command is sent through ProcessAsync with a NullResponseSink, so no reply
                // is handled here. Two ids send two independent commands, and an empty array sends
                // none.
                CommandProcessor.ProcessAsync(activateArchivingCommand, callContextInfo, new NullResponseSink());
            }
        }
    }
}
