namespace VideoOS.Recorder.RuleActions
{
#pragma warning disable IDE1006 // Naming rule violation
    using System;
    using System.Linq;
    using System.Xml;
    using System.Globalization;

    using VideoOS.Rules.Interfaces;
    using VideoOS.Recorder.RuleActions.VwsCommands;

    /// <summary>
    /// A rule action factory for the 'SetMonitorCameras' action.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMonitorCameras", "D36D245D-F4D1-48fd-99F1-5D2733BF630F", ActionTargetType.Device)]
    internal sealed class SetMonitorCamerasRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorCamerasRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">The rule action data provider.</param>
        public SetMonitorCamerasRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates the rule action.
        /// </summary>
        /// <param name="subRule">The sub rule.</param>
        /// <param name="actionNode">The action node.</param>
        /// <returns></returns>
        /// <exception cref="RuleConfigurationException">VideoWallId parameter for SetMonitorCameras action was not found</exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Only VideoWallId is checked for absence; a missing MonitorId, LayoutId, Position or
            // Text parameter below fails with a NullReferenceException instead of a
            // RuleConfigurationException.
            var videoWallIdNode = GetActionParameterByName(actionNode, "VideoWallId");
            if (videoWallIdNode == null) throw new RuleConfigurationException("VideoWallId parameter for SetMonitorCameras action was not found");
            // The Guid constructor throws FormatException on text that is not a GUID, so a
            // malformed id stops rule creation here rather than at execution time.
            var videoWallId = new Guid(videoWallIdNode.InnerText.Trim());

            var monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            var layoutId = new Guid(GetActionParameterByName(actionNode, "LayoutId").InnerText.Trim());
            // Invariant culture keeps the parse of Position independent of the server's regional
            // settings.
            var viewPosition = Convert.ToInt32(GetActionParameterByName(actionNode, "Position").InnerText.Trim(),
                CultureInfo.InvariantCulture);

            var deviceIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceIds"));
            var deviceGroupIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceGroupIds"));

            var siteDeviceIdsNode = GetActionParameterByName(actionNode, "SiteDeviceIds");
            Guid[] siteDeviceIds = new Guid[0];

            if (siteDeviceIdsNode != null && siteDeviceIdsNode.InnerText.Length > 0)
            {
                // SiteDeviceIds holds pairs joined by ':' and separated by ','; splitting on both
                // characters yields a flat list whose odd indexes are the device GUIDs. For
                // "A:G1,B:G2" the split gives [A, G1, B, G2] and the odd positions keep G1 and G2.
                var siteDeviceIdsParameterValue = siteDeviceIdsNode.InnerText.Split(new[] { ',', ':' });

                // Every odd item must parse as a GUID or Guid.Parse throws; an odd item count only
                // drops the unpaired last entry.
                siteDeviceIds =
                    siteDeviceIdsParameterValue.Where((x, i) => i % 2 == 1).Select(s => Guid.Parse(s)).ToArray();
            }

            // Local device ids come first and site device ids follow, so the order in the combined
            // array is DeviceIds then SiteDeviceIds.
            var cameraIdsGuid = new Guid[deviceIds.Length + siteDeviceIds.Length];

            //Combining both device array and a site device array in to one array for Video wall action
            Array.Copy(deviceIds, cameraIdsGuid, deviceIds.Length);
            Array.Copy(siteDeviceIds, 0, cameraIdsGuid, deviceIds.Length, siteDeviceIds.Length);

            var delay = ParseDelay(actionNode);
            var ruleEngine = this.ruleActionDataProvider.RuleEngine;

            var action = new SetMonitorCamerasRuleAction(ruleEngine, videoWallId, monitorId, layoutId,
                viewPosition, cameraIdsGuid, deviceGroupIds, delay);

            return action;
        }
    }

    /// <summary>
    /// A rule action for the 'SetMonitorCameras' action.
    /// </summary>
    internal sealed class SetMonitorCamerasRuleAction : RecorderRuleActionBase
    {
        private readonly Guid videoWallId;
        private readonly Guid monitorId;
        private readonly Guid layoutId;
        private readonly Guid[] deviceIds;
        private readonly Guid[] deviceGroupIds;
        private readonly int viewPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorCamerasRuleAction"/> class.
        /// </summary>
        /// <param name="ruleEngine">The rule engine.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="monitorId">The monitor id.</param>
        /// <param name="layoutId">The layout id.</param>
        /// <param name="viewPosition">The view position.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="deviceGroupIds">The device group ids.</param>
        /// <param name="delay">The delay of the action after it has been triggered.</param>
        public SetMonitorCamerasRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid layoutId,
            int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, TimeSpan delay) : base(ruleEngine, delay)
        {
            this.videoWallId = videoWallId;
            this.monitorId = monitorId;
            this.layoutId = layoutId;
            this.viewPosition = viewPosition;
            this.deviceIds = deviceIds;
            this.deviceGroupIds = deviceGroupIds;
        }

        /// <summary>
        /// Gets a value indicating whether this rule action handles all action targets itself or if it only handles a single action target(the default)
        /// </summary>
        /// <value>
        /// <c>true</c> if handles all action targets; otherwise, <c>false</c>.
        /// </value>
        public override bool HandlesAllActionTargets
        {
            // The action receives every expanded target in one Execute call instead of one call
            // per target.
            get { return true; }
        }

        /// <summary>
        /// Executes an action using the specified setting for the actionTarget
        /// when the trigger is triggered.
        /// </summary>
        /// <param name="expandedActionTargets">The expanded action targets - this collection can never be empty.</param>
        /// <param name="triggerEvent">
        /// The trigger event - this value cannot be <c>null</c>.
        /// </param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Global events have no source camera, so the action does nothing for them.
            if (triggerEvent.IsGlobal)
                return;

            // A configuration with no groups and exactly one Guid.Empty device means "use the
            // camera that raised the event". Any other shape, including an empty device list, is
            // sent as configured.
            var usingTriggeringCamera =
                this.deviceGroupIds.Length == 0 && this.deviceIds.Length == 1 && this.deviceIds[0] == Guid.Empty;
            var camerasToApply = usingTriggeringCamera
                ? new[] { triggerEvent.SourceId } /*Trigger event source should be the exact camera */
                : deviceIds;

            // The call is fire-and-forget; failures of the asynchronous send are not seen by the
            // rule engine here.
            Recorder.Instance.CommunicationManager.SetMonitorCamerasAsync(videoWallId, monitorId, layoutId, viewPosition,
                camerasToApply, this.deviceGroupIds);
        }
    }
}
#pragma warning restore IDE1006 // Naming rule violation
