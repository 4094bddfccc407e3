using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using VideoOS.Diagnostics.Logging;
using VideoOS.Shared.Scheduling;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Abstract class defining interface as well as utility functions.
    /// </summary>
    public abstract class RuleActionFactory
    {
        /// <summary>
        /// Object with data needed by the action factory.
        /// </summary>
        protected IRuleActionDataProvider ruleActionDataProvider;

        /// <summary>
        /// Creates rule action based on the subrule and the xml that describes the action.
        /// </summary>
        /// <param name="subRule">Subrule to be connected with the action.</param>
        /// <param name="actionNode">Xml node rooted to the Action node.</param>
        /// <returns>The action.</returns>
        public abstract IRuleAction CreateRuleAction(SubRule subRule, XmlNode actionNode);

        /// <summary>
        /// Initializes a new factory instance.
        /// </summary>
        /// <param name="ruleActionDataProvider">Object that allows factory to access underlying application data.</param>
        public RuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
        {
            this.ruleActionDataProvider = ruleActionDataProvider;
        }

        /// <summary>
        /// Finds specified parameter in the actionNode.
        /// The parameter node contains an attribute called 'name' and the value of this attribute must match parameterName.
        /// </summary>
        /// <param name="actionNode">An specific action node.</param>
        /// <param name="parameterName">The name of the wanted parameter.</param>
        /// <returns>XmlNode matching the parameter description.</returns>
        public static XmlNode GetActionParameterByName(XmlNode actionNode, string parameterName)
        {
            // parameterName goes into the XPath without escaping, so a name containing a single
            // quote gives an invalid expression.
            return actionNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}[@{1}='{2}']", "Parameter", "name", parameterName));
        }

        /// <summary>
        /// Build an array of guids from a node that contains guids separated with ';' or ','.
        /// This is a helper method when an action node contains a list of ids.
        /// </summary>
        /// <param name="idsNode">The XmlNode that contains the guids.</param>
        /// <returns>An array with the parsed guids.</returns>
        public static Guid[] BuildGuidArray(XmlNode idsNode)
        {
            // A missing or empty node yields an empty array rather than null.
            if (idsNode == null || (idsNode.InnerText.Length == 0))
            {
                return new Guid[] { };
            }

            ArrayList ids = new ArrayList();

            // Each piece is trimmed, so "a; b" works, but an empty piece such as from a trailing
            // ";" makes the Guid constructor throw.
            string[] guids = idsNode.InnerText.Split(new char[] { ';', ',' });
            for (int i = 0; i < guids.Length; i++)
            {
                ids.Add(new Guid(guids[i].Trim()));
            }
            return (Guid[])ids.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Searches the actionNode for the XmlNode describing the delay parameter, 
        /// and converts the parameters value to a TimeSpan. If delay is missing,
        /// the function returns a timespan representing 0.
        /// </summary>
        /// <param name="actionNode">The node that should contain a parameter node with name=&quot;Delay&quot;.</param>
        /// <returns>A <see cref="TimeSpan"/> object.</returns>
        public static TimeSpan ParseDelay(XmlNode actionNode)
        {
            TimeSpan delay = TimeSpan.Zero;
            XmlNode delayNode = GetActionParameterByName(actionNode, "Delay");
            if (delayNode != null && (delayNode.InnerText.Length > 0))
            {
                int seconds = 0;
                try
                {
                    // Whole seconds only; "90" gives 1 minute 30 seconds. Negative values parse
                    // and give a negative delay.
                    seconds = Convert.ToInt32(delayNode.InnerText, CultureInfo.InvariantCulture);
                }
                catch(Exception configException)
                {
                    throw new RuleConfigurationException("The value of the 'Delay' parameter for the action is not a valid number", configException);
                }

                delay = new TimeSpan(0, 0, 0, seconds);
            }
            return delay;
        }

        /// <summary>
        /// Retrieves the instanceId from action attribute.
        /// </summary>
        /// <param name="actionNode">The node that should contain a attribute with name=&quot;instanceId&quot;.</param>
        /// <returns>The parsed instance id.</returns>
        public static Guid ParseInstanceId(XmlNode actionNode)
        {
            try
            {
                // A missing attribute throws on .Value and is reported the same way as a malformed
                // guid.
                return new Guid(actionNode.Attributes["instanceId"].Value);
            }
            catch (Exception configException)
            {
                throw new RuleConfigurationException(string.Format("The value of the '{0}' parameter for the action is not a valid guid", "instanceId"), configException);
            }
        }
    }

    #region ScheduledRuleAction
    /// <summary>
    /// Wraps one action with its targets and trigger so the scheduler can run it later via
    /// ProcessTask.
    /// </summary>
    sealed class ScheduledRuleAction : ISchedulable
    {
        ActionTargetCollection expandedActionTargets;
        IRuleAction action;
        TriggerEvent triggerEvent;

        public ScheduledRuleAction(IRuleAction action, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            this.expandedActionTargets = expandedActionTargets;
            this.action = action;
            this.triggerEvent = triggerEvent;
        }

        public IRuleAction RuleAction
        {
            get { return action; }
        }

        public TriggerEvent TriggerEvent
        {
            get { return triggerEvent; }
        }

        public void ProcessTask(Guid taskId)
        {
            try
            {
                RuleEngine.Logger.LogDebug("Scheduler starting to execute rule action. ActionName: {0}", action.GetType().FullName);

                // Exceptions are logged as warnings and not rethrown, so a failing action never
                // reaches the scheduler thread.
                action.Execute(expandedActionTargets, triggerEvent);
            }
            catch (Exception ex)
            {
                RuleEngine.Logger.LogWarning("Error executing scheduled rule action. Error: {0}", ex.Message);
            }
        }
    }
    #endregion

    #region RuleActionBase
    /// <summary>
    /// Base abstract class for all Rule Actions.
    /// </summary>
    public abstract class RuleActionBase : IRuleAction
    {
        /// <summary>
        /// This method most be overriden by derived classes.
        /// </summary>
        /// <param name="expandedActionTargets">The execution targets.</param>
        /// <param name="triggerEvent">The snapshot information when the action is executed.</param>
        public abstract void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

        Guid instanceId;
        TimeSpan delay;
        ActionTargetCollection actionTargetCollection = new ActionTargetCollection();

        /// <summary>
        /// Creates a new RuleActionBase with 0 delay.
        /// </summary>
        public RuleActionBase()
        {
            this.delay = TimeSpan.Zero;
        }

        /// <summary>
        /// Creates a new RuleActionBase with a specified delay.
        /// </summary>
        /// <param name="delay">Delay before the action is executed</param>
        public RuleActionBase(TimeSpan delay)
        {
            this.delay = delay;
        }

        /// <summary>
        /// The id of a specific rule action instance.
        /// </summary>
        public Guid InstanceId
        {
            get { return instanceId; }
            set { instanceId = value; }
        }

        /// <summary>
        /// Delay before executing the action. If action is the <see cref="UnregisterTriggerEvent"/> the delay is subtracted.
        /// </summary>
        public TimeSpan Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        /// <summary>
        /// Returns true if a delay is defined.
        /// </summary>
        public bool HasDelay
        {
            get { return this.delay != TimeSpan.Zero; }
        }

        /// <summary>
        /// Returns true if the delay is negative.
        /// </summary>
        public bool HasNegativeDelay
        {
            get { return this.delay < TimeSpan.Zero; }
        }

        /// <summary>
        /// Returns true if the delay is positive.
        /// </summary>
        public bool HasPositiveDelay
        {
            get { return this.delay > TimeSpan.Zero; }
        }

        /// <summary>
        /// This method must be used to modify the targets and filters where the action should be performed.
        /// </summary>
        public ActionTargetCollection ActionTargets
        {
            get { return actionTargetCollection; }
        }

        /// <summary>
        /// Override this in a specific rule action to take action when a rule goes out of scope.
        /// </summary>
        /// <param name="expandedActionTargets">List of actions targets that are changed in result of the action.</param>
        /// <param name="unregisterTriggerEvent">Snapshot information when the action is executed.</param>
        public virtual void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
        }

        /// <summary>
        /// Helper function to schedule task for execution.
        /// </summary>
        /// <param name="scheduler">The scheduler where the actions should be scheduled for.</param>
        /// <param name="expandedActionTargets">The action targets.</param>
        /// <param name="triggerEvent">The data that are passed to the action.</param>
        public virtual void Schedule(Scheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // The delay counts from the trigger time, not from now; with a 10 s delay and a
            // trigger 3 s ago, the task runs in 7 s.
            DateTime now = DateTime.UtcNow;
            TimeSpan timeSinceTrigger = now.Subtract(triggerEvent.Time);
            TimeSpan timespan = Delay.Subtract(timeSinceTrigger);

            ScheduleTask(scheduler, new ScheduledRuleAction(this, expandedActionTargets, triggerEvent), timespan);
        }

        void ScheduleTask(Scheduler scheduler, ISchedulable task, TimeSpan delay)
        {
            // A delay already used up, or a negative delay, runs the task immediately instead of
            // passing a negative span to the scheduler.
            if (delay < TimeSpan.Zero)
            {
                scheduler.ScheduleTask(task, TimeSpan.Zero);
            }
            else
            {
                scheduler.ScheduleTask(task, delay);
            }
        }
    }
    #endregion
}
