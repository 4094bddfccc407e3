/*
 * Builds and runs a rule action that sends a video wall command for one wall and monitor with a
 * list of device ids. The factory reads the wall, the monitor, a configured device list and a
 * delay from the action's XML node and passes them to the action's constructor. When the rule
 * fires, Execute adds the camera and microphone ids from the expanded targets to the configured
 * ones and hands one VideoWallCommand to CommandProcessor asynchronously. The callback only writes
 * a debug log line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.RemoveMonitorCameras", "7FEE9BB0-50D4-448F-8FFA-D035BE42A8D7", ActionTargetType.CameraOrMicrophone, "DeviceIds", "DeviceGroupIds")]
    internal sealed class RemoveMonitorCamerasRuleActionFactory : RuleActionFactoryBase
    {
        public RemoveMonitorCamerasRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, System.Xml.XmlNode actionNode)
        {

            System.Xml.XmlNode actionNode2 = GetActionParameterByName(actionNode, "VideoWallId");

            if (actionNode2 == null)
            {
                throw new RuleConfigurationException("VideoWallId parameter for RemoveMonitorCameras action was not found");
            }
            // new Guid throws FormatException if the trimmed text is not a GUID. Only VideoWallId
            // gets an explicit missing-parameter check.
            Guid videoWallId = new Guid(actionNode2.InnerText.Trim());

            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            System.Xml.XmlNode siteDeviceIdsNode = GetActionParameterByName(actionNode, "SiteDeviceIds");
            Guid[] siteDeviceIds = new Guid[0];
            if (siteDeviceIdsNode != null && siteDeviceIdsNode.InnerText.Length > 0)
            {
                // The text holds colon-separated pairs joined by commas. Splitting on both signs
                // flattens the pairs, and the odd indices keep the second part of each pair.
                // Example: "A:G1,B:G2" splits to [A, G1, B, G2], and indices 1 and 3 give G1 and
                // G2. A missing or empty node leaves the empty array.
                string[] siteDeviceIdsSplit = siteDeviceIdsNode.InnerText.Split(new char[] { ',', ':' });
                siteDeviceIds = siteDeviceIdsSplit.Where((x, i) => i % 2 == 1).Select(s => Guid.Parse(s)).ToArray();
            }

            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;

            IRuleAction ruleAction = new RemoveMonitorCamerasRuleAction(ruleEngine, videoWallId, monitorId, siteDeviceIds, delay);
            return ruleAction;
        }
    }

    internal sealed class RemoveMonitorCamerasRuleAction : RuleActionBase
    {
        private Guid videoWallId;
        private Guid monitorId;
        private Guid[] deviceIds;

        public RemoveMonitorCamerasRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid[] siteDeviceIds, TimeSpan delay) : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.monitorId = monitorId;
            this.deviceIds = siteDeviceIds;
        }

        public override bool HandlesAllActionTargets => true;

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");


            // Starts from a copy of the configured ids, so the field is not changed across runs.
            // Ids that appear in both sources are kept twice. If neither source yields an id, no
            // command is sent.
            List<Guid> allDeviceIds = new List<Guid>(deviceIds);

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.CameraOrMicrophone)
                {
                    allDeviceIds.AddRange(actionTarget.TargetItems);
                }
            }
            if (allDeviceIds.Count > 0)
            {
                var callContext = Server.Instance.CreateServerServiceCallContextUserInfo();
                var command = new VideoWallCommand(videoWallId, monitorId, allDeviceIds.ToArray(), new Guid[0]);
                CommandProcessor.ProcessAsync(command, callContext, ProcessCommandCallback);
            }
        }

        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            // Throws InvalidCastException if a command of another type arrives. Only the
            // response's type is logged, not its content.
            VideoWallCommand videoWallCommand = (VideoWallCommand)command;
            Server.Instance.Logger.LogDebug("Command processed. Command={Command} (operation={Operation}); Response={Response}", videoWallCommand.GetType(), videoWallCommand.OperationType, response.GetType());
        }
    }
}
