/*
 * Builds and runs a rule action that sends text to one view position on a video wall monitor. The
 * factory reads the wall, monitor, layout, position, text and delay from the action's XML node.
 * Execute ignores the targets, builds one VideoWallCommand from the stored values and sends it
 * asynchronously. The callback writes a debug log line.
 */
using System;
using System.Xml;
using System.Globalization;

using Microsoft.Extensions.Logging;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.SetMonitorText", "4750B15E-5670-49F4-810F-536C0DC9A06C", ActionTargetType.None)]
    internal sealed class SetMonitorTextRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Used in the missing-parameter message. It matches the name given in the attribute.
        /// </summary>
        private const string ActionName = "VideoOS.SetMonitorText";

        public SetMonitorTextRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            XmlNode videoWallParameter = GetActionParameterByName(actionNode, "VideoWallId");
            if (videoWallParameter == null)
            {
                throw new RuleConfigurationException(string.Format(CultureInfo.InvariantCulture, "VideoWallId parameter for {0} action was not found.", ActionName));
            }
            Guid videoWallId = new Guid(videoWallParameter.InnerText.Trim());

            // Unlike VideoWallId, these parameters have no explicit missing check. Malformed GUID
            // text makes new Guid throw FormatException.
            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            Guid layoutId = new Guid(GetActionParameterByName(actionNode, "LayoutId").InnerText.Trim());
            // Parsed with the invariant culture. Text that is not an integer throws
            // FormatException, and a number outside the int range throws OverflowException.
            int viewPosition = Convert.ToInt32(GetActionParameterByName(actionNode, "Position").InnerText.Trim(), CultureInfo.InvariantCulture);

            // Leading and trailing whitespace is removed from the display text before it is
            // stored.
            string displayText = GetActionParameterByName(actionNode, "Text").InnerText.Trim();

            TimeSpan delay = ParseDelay(actionNode);

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetMonitorTextRuleAction(ruleEngine, videoWallId, monitorId, layoutId, viewPosition, displayText, delay);
        }
    }

    internal sealed class SetMonitorTextRuleAction : RuleActionBase
    {
        private Guid _videoWallId;
        private Guid _monitorId;
        private Guid _layoutId;
        private int _viewPosition;
        private string _textToDisplay;

        public SetMonitorTextRuleAction(IRuleEngine ruleEngine, Guid videoWallId, Guid monitorId, Guid layoutId, int viewPosition, string textToDisplay, TimeSpan delay) :
            base(ruleEngine, delay)
        {
            _videoWallId = videoWallId;
            _monitorId = monitorId;
            _layoutId = layoutId;
            _textToDisplay = textToDisplay;
            _viewPosition = viewPosition;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // The arguments are only checked for null. The targets are not otherwise used, which
            // matches the None target type in the attribute.
            CheckArgumentNotNull(expandedActionTargets, "expandedActionTargets");
            CheckArgumentNotNull(triggerEvent, "triggerEvent");

            ICallContextInfo callContext = Server.Instance.CreateServerServiceCallContextUserInfo();
            VideoWallCommand command = new VideoWallCommand(_videoWallId, _monitorId, _textToDisplay, _layoutId, _viewPosition);
            CommandProcessor.ProcessAsync(command, callContext, ProcessCommandCallback);
        }

        private static void CheckArgumentNotNull(object arg, string argName)
        {
            if (arg == null)
            {
                throw new ArgumentNullException(argName);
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
