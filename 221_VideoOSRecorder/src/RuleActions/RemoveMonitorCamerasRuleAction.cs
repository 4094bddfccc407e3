namespace VideoOS.Recorder.RuleActions
{
#pragma warning disable IDE1006 // Naming rule violation
    using System;
    using System.Linq;
    using System.Xml;

	using VideoOS.Rules.Interfaces;
    using VideoOS.Recorder.RuleActions.VwsCommands;

    /// <summary>
    /// A rule action factory for the 'RemoveMonitorCameras' action.
    /// </summary>
    [RuleActionFactory("VideoOS.RemoveMonitorCameras", "7FEE9BB0-50D4-448F-8FFA-D035BE42A8D7", ActionTargetType.Device)]
    internal sealed class RemoveMonitorCamerasRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="RemoveMonitorCamerasRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">The rule action data provider.</param>
        public RemoveMonitorCamerasRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates the rule action.
        /// </summary>
        /// <param name="subRule">The sub rule.</param>
        /// <param name="actionNode">The action node.</param>
        /// <returns></returns>
        /// <exception cref="RuleConfigurationException">VideoWallId parameter for RemoveMonitorCameras action was not found</exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var videoWallIdNode = GetActionParameterByName(actionNode, "VideoWallId");
            // Only VideoWallId produces a configuration error when absent; a missing MonitorId
            // throws NullReferenceException.
            if (videoWallIdNode == null) throw new RuleConfigurationException("VideoWallId parameter for RemoveMonitorCameras action was not found");
            var videoWallId = new Guid(videoWallIdNode.InnerText.Trim());

            var monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());

            var deviceIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceIds"));
            var deviceGroupIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceGroupIds"));

            XmlNode siteDeviceIdsNode = GetActionParameterByName(actionNode, "SiteDeviceIds");
            var siteDeviceIds = new Guid[0];

            if (siteDeviceIdsNode != null && siteDeviceIdsNode.InnerText.Length > 0)
            {
                // SiteDeviceIds is a ',' separated list of ':' pairs; after splitting on both, the
                // odd indexes hold the device GUIDs, e.g. "A:G1,B:G2" yields G1 and G2.
                var siteDeviceIdsParameterValue = siteDeviceIdsNode.InnerText.Split(new[] { ',', ':' });
                siteDeviceIds =
                    siteDeviceIdsParameterValue.Where((x, i) => i % 2 == 1).Select(s => Guid.Parse(s)).ToArray();
            }

            // Local device ids are placed first and site device ids after them in one combined
            // array.
            var cameraIdsGuid = new Guid[deviceIds.Length + siteDeviceIds.Length];

            Array.Copy(deviceIds, cameraIdsGuid, deviceIds.Length);
            Array.Copy(siteDeviceIds, 0, cameraIdsGuid, deviceIds.Length, siteDeviceIds.Length);

            var delay = ParseDelay(actionNode);

            var ruleEngine = this.ruleActionDataProvider.RuleEngine;

            var action = new RemoveMonitorCamerasRuleAction(ruleEngine, videoWallId, monitorId, cameraIdsGuid, deviceGroupIds, delay);
            return action;
        }
    }

    /// <summary>
    /// Removes cameras from a video wall monitor when the rule fires.
    /// </summary>
    internal sealed class RemoveMonitorCamerasRuleAction : RecorderRuleActionBase
    {
		private readonly Guid videoWallId;
		private readonly Guid monitorId;
		private readonly Guid[] deviceIds;
		private readonly Guid[] deviceGroupIds;

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveMonitorCamerasRuleAction"/> class.
		/// </summary>
		/// <param name="ruleEngine">The rule engine.</param>
		/// <param name="videoWallId">The video wall id.</param>
		/// <param name="monitorId">The monitor id.</param>
		/// <param name="deviceIds">The device ids.</param>
		/// <param name="deviceGroupIds">The device group ids.</param>
		/// <param name="delay">The delay of the action after it has been triggered.</param>
		public RemoveMonitorCamerasRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid[] deviceIds, Guid[] deviceGroupIds, TimeSpan delay) : base(ruleEngine, delay)
        {
			this.videoWallId = videoWallId;
			this.monitorId = monitorId;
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
            // All expanded targets are handled in one Execute call.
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

            // Global events carry no source camera, so nothing is removed for them.
            if (triggerEvent.IsGlobal)
                return;

            // One Guid.Empty device with no groups stands for the triggering camera; every other
            // configuration is used as stored.
            var usingTriggeringCamera = this.deviceGroupIds.Length == 0 && this.deviceIds.Length == 1 && this.deviceIds[0] == Guid.Empty;
            var camerasToApply = usingTriggeringCamera
                ? new[] { triggerEvent.SourceId } /*Trigger event source should be the exact camera */
                : deviceIds;

			// Asynchronous and not awaited, so removal errors do not reach the rule engine.
			Recorder.Instance.CommunicationManager.RemoveMonitorCamerasAsync(videoWallId, monitorId, camerasToApply, this.deviceGroupIds);
		}
    }
}
#pragma warning restore IDE1006 // Naming rule violation
