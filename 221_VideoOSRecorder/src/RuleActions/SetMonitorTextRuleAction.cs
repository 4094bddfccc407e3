namespace VideoOS.Recorder.RuleActions
{
#pragma warning disable IDE1006 // Naming rule violation
    using System;
    using System.Xml;
    using System.Globalization;

    using VideoOS.Rules.Interfaces;
    using VideoOS.Recorder.RuleActions.VwsCommands;

    /// <summary>
    /// A rule action factory for the 'SetMonitorText" action.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMonitorText", "4750B15E-5670-49F4-810F-536C0DC9A06C", ActionTargetType.Device)]
    internal sealed class SetMonitorTextRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Used only to build error messages so they name this action.
        /// </summary>
        private const string ActionName = "VideoOS.SetMonitorText";
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorTextRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">The rule action data provider.</param>
        public SetMonitorTextRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
        : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates the rule action.
        /// </summary>
        /// <param name="subRule">The sub rule.</param>
        /// <param name="actionNode">The action node.</param>
        /// <returns></returns>
        /// <exception cref="RuleConfigurationException"></exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var videoWallIdNode = GetActionParameterByName(actionNode, "VideoWallId");
            // Only VideoWallId gets a configuration error when missing; the other required
            // parameters throw NullReferenceException if absent.
            if (videoWallIdNode == null) throw new RuleConfigurationException( string.Format(CultureInfo.InvariantCulture, "VideoWallId parameter for {0} action was not found.", ActionName));
            Guid videoWallId = new Guid(videoWallIdNode.InnerText.Trim());

            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            Guid layoutId = new Guid(GetActionParameterByName(actionNode, "LayoutId").InnerText.Trim());
            // Position is parsed with invariant culture so regional number settings do not change
            // the result.
            int viewPosition = Convert.ToInt32(GetActionParameterByName(actionNode, "Position").InnerText.Trim(), CultureInfo.InvariantCulture);

            // Surrounding whitespace is removed from the text before it is shown, so leading
            // spacing in the configuration is lost.
            string textToDisplay = GetActionParameterByName(actionNode, "Text").InnerText.Trim();
            TimeSpan delay = ParseDelay(actionNode);
            IRuleEngine ruleEngine = this.ruleActionDataProvider.RuleEngine;
            var setMonitorTextRuleAction = new SetMonitorTextRuleAction(ruleEngine, 
                videoWallId, 
                monitorId,
                layoutId, 
                viewPosition, 
                textToDisplay, 
                delay);
            return setMonitorTextRuleAction;
        }
    }

    /// <summary>
    /// A rule action for the 'SetMonitorText" action.
    /// </summary>
    internal sealed class SetMonitorTextRuleAction : RecorderRuleActionBase
    {
        private Guid _videoWallId;
        private Guid _monitorId;
        private Guid _layoutId;
        private int _viewPosition;
        private string _textToDisplay;
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorTextRuleAction"/> class.
        /// </summary>
        /// <param name="ruleEngine">The rule engine</param>
        /// <param name="videoWallId">The video wall id</param>
        /// <param name="monitorId">The monitor id</param>
        /// <param name="layoutId">The layout id</param>
        /// <param name="viewPosition">The element position</param>
        /// <param name="textToDisplay">The text to display</param>
        /// <param name="delay">Delay</param>
        public SetMonitorTextRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid layoutId, int viewPosition, string textToDisplay, TimeSpan delay) : base(ruleEngine, delay)
        {
            _videoWallId = videoWallId;
            _monitorId = monitorId;
            _layoutId = layoutId;
            _textToDisplay = textToDisplay;
            _viewPosition = viewPosition;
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
            // Global events are ignored, matching the camera actions; only events with a source
            // produce text on the monitor.
            if (triggerEvent.IsGlobal)
                return;

            // The text goes to one tile identified by layout and view position; the call is
            // asynchronous and its outcome is not awaited.
            Recorder.Instance.CommunicationManager.SetMonitorTextAsync(_videoWallId, _monitorId, _textToDisplay, this._layoutId, this._viewPosition);
        }
    }
}
#pragma warning restore IDE1006 // Naming rule violation
