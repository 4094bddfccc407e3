using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Abstract base class for rule actions.
    /// </summary>
    /// <remarks>
    /// <para>Scheduling of rule actions can be controlled by the 
    /// <see cref="P:VideoOS.Common.Integration.Rule.RuleAction.Delay" /> property. 
    /// The property is also settable and gettable through the 
    /// <see cref="T:VideoOS.Common.Integration.Rule.IRuleAction" /> interface. 
    /// <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> is per default
    /// set to <see cref="F:System.TimeSpan.Zero" />, which implies immediate execution of 
    /// the rule action.</para>
    /// <para>There are three scheduling types determined by the rule action delay:
    /// <list type="bullet">
    /// <item>Negative delay is used to schedule rule actions before the rule action's corresponding
    /// trigger time, e.g. 10 seconds before the motion detection event started on a camera.</item>
    /// <item>Zero delay is used to schedule rule actions at the rule action's corresponding
    /// trigger time, e.g. at the time of motion detection event on a camera.</item>
    /// <item>Positive delay is used to schedule rule actions after the rule action's corresponding
    /// trigger time, e.g. 5 seconds after the motion detection event stopped on a camera.</item>
    /// </list>
    /// </para>
    /// <para>
    /// Note that <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> must not be 
    /// set to a positive value larger than the rule's EventTimeout.
    /// </para>
    /// <para>
    /// Handling of rule action execution for unregistered events is possible in positive delay 
    /// scheduling scenarios. The <see cref="M:VideoOS.Common.Integration.Rule.RuleActionBase.Schedule(VideoOS.Common.Integration.Scheduler,VideoOS.Common.Integration.Rule.ActionTargetCollection,VideoOS.Common.Integration.Rule.TriggerEvent)" /> method is
    /// used to do the actual scheduling and a new task instance of type 
    /// <see cref="T:VideoOS.Common.Integration.Rule.ScheduledRuleAction" /> will be created.
    /// </para>
    /// <para>Rule action execution is handled in the <see cref="M:VideoOS.Common.Integration.Rule.ScheduledRuleAction.Execute" />
    /// method. If the action must support unregistered event handling, the 
    /// <see cref="M:VideoOS.Common.Integration.Rule.RuleActionBase.Execute(VideoOS.Common.Integration.Rule.ActionTargetCollection,VideoOS.Common.Integration.Rule.TriggerEvent)" /> method can be overridden to properly handle
    /// cancelling of the action and scaling of any elapsed time since the trigger time.</para>
    /// </remarks>
    /// <seealso cref="T:VideoOS.Common.Integration.Rule.RuleAction" />
    public abstract class RuleActionBase : IRuleAction
    {
        #region Private fields

        /// <summary>
        /// Empty Guid until a caller assigns InstanceId; neither constructor sets it, so every
        /// action starts with Guid.Empty unless set.
        /// </summary>
        private Guid instanceId;
        /// <summary>
        /// Sign picks the scheduling type: negative runs before the trigger time, zero at it,
        /// positive after it. Nothing here checks it against the rule's EventTimeout.
        /// </summary>
        private TimeSpan delay;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="T:VideoOS.Common.Integration.Rule.RuleEngine" /> for the enclosing 
        /// <see cref="T:VideoOS.Common.Integration.Rule.Rule" />.
        /// </summary>
        protected IRuleEngine RuleEngine
        {
            // Fixed at construction; the private setter keeps subclasses from swapping the engine
            // that is handed on to every ScheduledRuleAction.
            get;
            private set;
        }

        /// <summary>
        /// Created once per action and never replaced, so ActionTargets always returns this same
        /// non-null collection; callers add to it rather than assign it.
        /// </summary>
        private ActionTargetCollection actionTargetCollection = new ActionTargetCollection();

        #endregion

        #region Lifecycle

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Common.Integration.Rule.RuleActionBase" /> 
        /// class given the ruleEngine to which the action belongs to.
        /// </summary>
        /// <param name="ruleEngine">The <see cref="T:VideoOS.Common.Integration.Rule.RuleEngine" /> for the enclosing 
        /// <see cref="T:VideoOS.Common.Integration.Rule.Rule" />.</param>
        public RuleActionBase(IRuleEngine ruleEngine)
        {
            // Stored without a null check; a null engine only shows up later, when
            // ScheduledRuleAction receives it.
            RuleEngine = ruleEngine;

            // Same as the field default, written out so the zero-delay meaning (run at trigger
            // time) is explicit.
            delay = TimeSpan.Zero;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Common.Integration.Rule.RuleActionBase" /> 
        /// class given the ruleEngine to which the action belongs to.
        /// </summary>
        /// <param name="ruleEngine">The <see cref="T:VideoOS.Common.Integration.Rule.RuleEngine" /> for the enclosing 
        /// <see cref="T:VideoOS.Common.Integration.Rule.Rule" />.</param>
        /// <param name="delay">Rule action delay.</param>
        /// <remarks>See the property <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> for more information on setting the delay for a rule action.</remarks>
        public RuleActionBase(IRuleEngine ruleEngine, TimeSpan delay)
        {
            // No null check here either, matching the single-argument constructor.
            RuleEngine = ruleEngine;

            // Taken as given, with no range check: negative, zero and values above EventTimeout
            // are all accepted.
            this.delay = delay;
        }

        #endregion

        /// <summary>
        /// Gets or sets the action instance identifier.
        /// </summary>
        public Guid InstanceId
        {
            // Plain field access with no validation, so duplicate or empty ids are not rejected
            // here.
            get
            {
                return instanceId;
            }
            set
            {
                instanceId = value;
            }
        }

        #region Public methods

        /// <summary>
        /// Executes the rule action.
        /// </summary>
        /// <param name="expandedActionTargets">The expanded action targets.
        /// The rule action implementation shall use this collection instead of 
        /// the Actiontargetcollection in this class when doing action execution.</param>
        /// <param name="triggerEvent">The triggering time.</param>
        /// <remarks>The implementation of this method must schedule the action when required 
        /// by calling 
        /// <see cref="M:VideoOS.Common.Integration.Rule.RuleActionBase.Schedule(VideoOS.Common.Integration.Scheduler,VideoOS.Common.Integration.Rule.ActionTargetCollection,VideoOS.Common.Integration.Rule.TriggerEvent)" />. 
        /// Other standard execution semantics shall not use this method.
        /// One possible implementation would be to use the 
        /// <see cref="M:VideoOS.Common.Integration.Scheduler.ScheduleTask(VideoOS.Common.Integration.ISchedulable,System.TimeSpan)" /> method of 
        /// <see cref="T:VideoOS.Common.Integration.Scheduler" /> with 
        /// a new task that is an instance of <see cref="T:VideoOS.Common.Integration.Rule.ScheduledRuleAction" />.</remarks>
        /// <seealso cref="T:VideoOS.Common.Integration.Rule.ScheduledRuleAction" />
        /// <seealso cref="T:VideoOS.Common.Integration.Scheduler" />
        /// <seealso cref="M:VideoOS.Common.Integration.Scheduler.ScheduleTask(VideoOS.Common.Integration.ISchedulable,System.TimeSpan)" />
        /// <seealso cref="M:VideoOS.Common.Integration.Rule.ScheduledRuleAction.Execute" />
        public abstract void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

        /// <summary>
        /// Gets or sets the delay of the rule action.
        /// </summary>
        /// <remarks>Defaults to <see cref="F:System.TimeSpan.Zero" /> which implies that no delay will be imposed.
        /// <para>
        /// The following scenarios describe how the <see cref="T:VideoOS.Common.Integration.TimeChoice" /> enumeration 
        /// values can be selected for corresponding TimeSpan parameters.
        /// </para>
        /// <para>
        /// TimeChoice.StartOfEvent, Delay == Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore = 0, TimeSpanAfter &gt; 0</item>
        /// <item>{Start} StartRecording ... {Schedule} ...... EndRecording {Stop}</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// at the action execution time and stopped after the TimeSpanAfter
        /// has elapsed.
        /// </para>
        /// <para>
        /// TimeChoice.StartOfEvent, Delay &gt; Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore = 0, TimeSpanAfter &gt; 0, Delay &gt; 0</item>
        /// <item>{Start} ... StartRecording .......... EndRecording {Stop}</item>
        /// <item>{Schedule} ... ........{StartRecording EndRecording} ...</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// on at the specified time _after_ the action execution time and stopped after the TimeSpanAfter
        /// has elapsed.
        /// </para>
        /// <para>
        /// TimeChoice.StartOfEvent, Delay &lt; Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore = 0, TimeSpanAfter &gt; 0, Delay &lt; 0</item>
        /// <item>{Start} ......... StartRecording .......... EndRecording {Stop}</item>
        /// <item>{Schedule} ... {StartRecording EndRecording} ...</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// on at the specified time _before_ the action execution time and stopped after the TimeSpanAfter
        /// has elapsed.
        /// </para>
        /// 
        /// <para>
        /// TimeChoice.EndOfEvent, Delay == Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore &gt; 0, TimeSpanAfter = 0</item>
        /// <item>{Start} StartRecording ... {Schedule} ...... EndRecording {Stop}</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// at the action execution time minus TimeSpanBefore and stopped after the at action execution time.
        /// </para>
        /// <para>
        /// TimeChoice.EndOfEvent, Delay &gt; Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore &gt; 0, TimeSpanAfter = 0, Delay &gt; 0</item>
        /// <item>{Start} ... StartRecording .......... EndRecording {Stop}</item>
        /// <item>{Schedule} ... ........... {StartRecording EndRecording} ...</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// at the specified time _after_ the action execution time minus TimeSpanBefore and stopped at the specified time 
        /// _after_ the action execution time.
        /// </para>
        /// <para>
        /// TimeChoice.EndOfEvent, Delay &lt; Zero
        /// <list type="bullet">
        /// <item>TimeSpanBefore &gt; 0, TimeSpanAfter = 0, Delay &lt; 0</item>
        /// <item>{Start} ......... StartRecording .......... EndRecording {Stop}</item>
        /// <item>{Schedule} ... {StartRecording EndRecording} ...</item>
        /// </list>
        /// What is happening here is that the recording will be started
        /// at the specified time _before_ the action execution time minus TimeSpanBefore and stopped at the specified time 
        /// _before_ the action execution time.
        /// </para>
        /// <para>
        /// Note that Delay must not be greater than the rule's EventTimeout.
        /// </para>
        /// </remarks>
        public TimeSpan Delay
        {
            // Read by Schedule each time it runs, so changing it affects only tasks scheduled
            // after the change, not ones already queued.
            get { return delay; }
            set { delay = value; }
        }

        /// <summary>
        /// Gets a value that determines if a non-zero <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> is used.
        /// </summary>
        public bool HasDelay
        {
            // True for any negative or positive value; only TimeSpan.Zero counts as no delay.
            get { return delay != TimeSpan.Zero; }
        }
        /// <summary>
        /// Gets a value that determines if a negative <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> is used.
        /// </summary>
        public bool HasNegativeDelay
        {
            // Exactly one of HasNegativeDelay and HasPositiveDelay is true when HasDelay is true,
            // and both are false at zero.
            get { return delay < TimeSpan.Zero; }
        }
        /// <summary>
        /// Gets a value that determines if a positive <see cref="P:VideoOS.Common.Integration.Rule.RuleActionBase.Delay" /> is used.
        /// </summary>
        public bool HasPositiveDelay
        {
            get { return delay > TimeSpan.Zero; }
        }
        /// <summary>
        /// Gets a value that determines if the action is capable of handling 
        /// all action targeted devices simultaneously.
        /// </summary>
        public virtual bool HandlesAllActionTargets
        {
            // Defaults to false, so an action handles targets one at a time unless a subclass
            // overrides this.
            get { return false; }
        }


        /// <summary>
        /// Gets the action targets for this rule action.
        /// </summary>
        /// <value>The action targets for this rule action.</value>
        /// <seealso cref="P:VideoOS.Common.Integration.Rule.RuleAction.ActionTargets" />
        public ActionTargetCollection ActionTargets
        {
            // Holds the configured targets; Execute and Schedule work on the expanded collection
            // passed in instead.
            get { return actionTargetCollection; }
        }


        /// <summary>
        /// This method is called before Execute. If the method returns true, 
        /// the XEC will assume that this action will handle scheduling internally
        /// and defer execution via Schedule.
        /// </summary>
        /// <param name="triggerEvent">The trigger event.</param>
        /// <returns>True if the action must do internal scheduling.</returns>
        public virtual bool DeferExecution(TriggerEvent triggerEvent)
        {
            // Default false means the action is not scheduled internally; override to return true
            // to take control through Schedule.
            return false;
        }

        /// <summary>
        /// This method is called if the trigger event for scheduled actions 
        /// disappears before the actual execution of an action takes place.
        /// The typical scenario for this usage with a positive scheduling 
        /// delay situation.
        /// </summary>
        /// <param name="expandedActionTargets">The expanded targets.</param>
        /// <param name="unregisterTriggerEvent">The event that has expired.</param>
        /// <remarks>In the default XEC action execution task engine implementation 
        /// this method will be called by ScheduledRuleAction.Unregister. 
        /// It is called for each action target in the expandedActionTargets collection.</remarks>
        /// <seealso cref="T:VideoOS.Common.Integration.Rule.ScheduledRuleAction" />
        /// <seealso cref="M:VideoOS.Common.Integration.Rule.ScheduledRuleAction.Unregister" />
        public virtual void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
        }

        /// <summary>
        /// This method will schedule the rule action. See the Delay property for more
        /// information on how the action delay value is used.
        /// </summary>
        /// <param name="scheduler">The scheduler to be used.</param>
        /// <param name="expandedActionTargets">The expanded action targets to use in the scheduler task.</param>
        /// <param name="triggerEvent">The trigger event which will be part of the scheduler task.</param>
        /// <exception cref="T:System.ArgumentNullException">If scheduler is null</exception>
        /// <exception cref="T:System.ArgumentNullException">If expandedActionTargets is null</exception>
        /// <exception cref="T:System.ArgumentNullException">If triggerEvent is null</exception>
        /// <seealso cref="P:VideoOS.Common.Integration.Rule.RuleAction.Delay" />
        /// <remarks>This method will physically move an existing task from the 
        /// list of current task to the scheduled task queue. See the documentation in Scheduler 
        /// for more information on this distinction. Rule action delay must also be taken
        /// into consideration, e.g. handled properly. Use the Delay property of the action
        /// to drive. The method will automatically create a new instance of 
        /// ScheduledRuleAction.</remarks>
        public virtual void Schedule(Scheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // All three arguments are checked before the clock is read, so a bad call queues
            // nothing.
            if (scheduler == null)
                throw new ArgumentNullException("scheduler");
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // UTC is used, so triggerEvent.Time must also be UTC or the elapsed time is shifted by
            // the local offset.
            DateTime now = DateTime.UtcNow;

            // Time already gone since the trigger; it is positive when the event is handled late.
            TimeSpan elapsed = now.Subtract(triggerEvent.Time);

            // Remaining wait is the configured delay minus the time already elapsed. Example:
            // Delay 10 s, trigger 3 s ago gives 7 s; Delay -5 s, trigger 1 s ago gives -6 s.
            TimeSpan delay = this.Delay.Subtract(elapsed);

            // A new ScheduledRuleAction is built on every call, so scheduling the same event twice
            // queues two separate tasks.
            ScheduleTask(
                scheduler,
                new ScheduledRuleAction(this.RuleEngine, this, expandedActionTargets, triggerEvent),
                delay
                );
        }

        /// <summary>
        /// Keeps the scheduler from ever receiving a negative delay.
        /// </summary>
        private void ScheduleTask(Scheduler scheduler, ISchedulable task, TimeSpan delay)
        {
            // A negative remaining delay means the target time has already passed, either because
            // Delay is negative or because the trigger arrived too late.
            if (delay < TimeSpan.Zero)
            {
                // The task is clamped to zero and runs as soon as possible; it cannot run in the
                // past.
                scheduler.ScheduleTask(task, TimeSpan.Zero);
            }
            else
                scheduler.ScheduleTask(task, delay);
        }

        #endregion
    }
}
