using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
	/// <summary>
	/// Event processing event arguments.
	/// </summary>
	public sealed class EventProcessingEventArgs : EventArgs
	{
		/// <summary>
		/// Stored once and exposed read-only, so handlers all see the same event reference; a null
		/// passed in is kept as is.
		/// </summary>
		private TriggerEventBase triggerEventBase;

		/// <summary>
		/// Construct a new EventProcessingEventArgs object.
		/// </summary>
		/// <param name="triggerEventBase">The event to be processed.</param>
		public EventProcessingEventArgs(TriggerEventBase triggerEventBase)
		{
			// No null check is made; consumers of TriggerEventBase must handle a null event
			// themselves.
			this.triggerEventBase = triggerEventBase;
		}

		/// <summary>
		/// The event that has been (or is being) processed.
		/// </summary>
		public TriggerEventBase TriggerEventBase
		{
			// DebuggerStepThrough lets the debugger step over these trivial getters instead of
			// into them.
			[DebuggerStepThrough]
			get { return triggerEventBase; }
		}
	}

	/// <summary>
	/// Rule processing event arguments
	/// </summary>
	public sealed class RuleProcessingEventArgs : EventArgs
	{
		/// <summary>
		/// Fields are assigned only in the constructor and have getters only, so the payload cannot
		/// be changed by handlers.
		/// </summary>
		private Rule rule;
		private TriggerEventBase triggerEventBase;

		/// <summary>
		/// Construct a new RuleProcessingEventArgs object.
		/// </summary>
		/// <param name="rule">The rule processed.</param>
		/// <param name="triggerEventBase">The event that caused the actions.</param>
		public RuleProcessingEventArgs(Rule rule, TriggerEventBase triggerEventBase)
		{
			this.rule = rule;
			this.triggerEventBase = triggerEventBase;
		}

		/// <summary>
		/// The rule processed.
		/// </summary>
		public Rule Rule
		{
			[DebuggerStepThrough]
			get { return rule; }
		}

		/// <summary>
		/// The event that caused the actions.
		/// </summary>
		public TriggerEventBase TriggerEventBase
		{
			[DebuggerStepThrough]
			get { return triggerEventBase; }
		}
	}

	/// <summary>
	/// Rule processing error event arguments
	/// </summary>
	public sealed class RuleProcessingErrorEventArgs : EventArgs
	{
		private Rule rule;
		private TriggerEventBase triggerEventBase;
		/// <summary>
		/// The exception is carried to handlers rather than rethrown here; the shown code does not
		/// check it for null.
		/// </summary>
		private Exception exception;

		/// <summary>
		/// Construct a new RuleProcessingErrorEventArgs object.
		/// </summary>
		/// <param name="rule">The rule processed.</param>
		/// <param name="triggerEventBase">The event that caused the actions.</param>
		/// <param name="exception">Exception thrown</param>
		public RuleProcessingErrorEventArgs(Rule rule, TriggerEventBase triggerEventBase, Exception exception)
		{
			this.rule = rule;
			this.triggerEventBase = triggerEventBase;
			// Rule and event are kept together with the failure so a handler can tell which rule
			// failed on which event.
			this.exception = exception;
		}

		/// <summary>
		/// The rule processed.
		/// </summary>
		public Rule Rule
		{
			[DebuggerStepThrough]
			get { return rule; }
		}

		/// <summary>
		/// The event that caused the actions.
		/// </summary>
		public TriggerEventBase TriggerEventBase
		{
			[DebuggerStepThrough]
			get { return triggerEventBase; }
		}

		/// <summary>
		/// The exception thrown.
		/// </summary>
		public Exception Exception
		{
			[DebuggerStepThrough]
			get { return exception; }
		}
	}

	/// <summary>
	/// Rule processing event arguments.
	/// </summary>
	public sealed class RuleActionProcessingEventArgs : EventArgs
	{
		private Rule rule;
		private IRuleAction ruleAction;
		/// <summary>
		/// Targets after group expansion, so a single group target in the rule may appear here as
		/// several targets; the collection is handed over as passed, not copied.
		/// </summary>
		private ActionTargetCollection expandedTargets;
		/// <summary>
		/// Typed as TriggerEvent, unlike the other argument classes which carry TriggerEventBase.
		/// </summary>
		private TriggerEvent triggerEvent;

		/// <summary>
		/// Construct a new RuleActionProcessingEventArgs object.
		/// </summary>
		/// <param name="rule">The rule.</param>
		/// <param name="ruleAction">The invoked action.</param>
		/// <param name="expandedTargets">List of actual targets the action will be performed on.</param>
		/// <param name="triggerEvent">The triggering event.</param>
		public RuleActionProcessingEventArgs(Rule rule, IRuleAction ruleAction, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
		{
			this.rule = rule;
			this.ruleAction = ruleAction;
			this.expandedTargets = expandedTargets;
			this.triggerEvent = triggerEvent;
		}

		/// <summary>
		/// The rule processed.
		/// </summary>
		public Rule Rule
		{
			[DebuggerStepThrough]
			get { return rule; }
		}

		/// <summary>
		/// The invoked action.
		/// </summary>
		public IRuleAction RuleAction
		{
			[DebuggerStepThrough]
			get { return ruleAction; }
		}

		/// <summary>
		/// The expanded target collection. A group target may contain more than one target.
		/// </summary>
		public ActionTargetCollection ExpandedTargets
		{
			[DebuggerStepThrough]
			get { return expandedTargets; }
		}
		/// <summary>
		/// The triggering event.
		/// </summary>
		public TriggerEvent TriggerEvent
		{
			[DebuggerStepThrough]
			get { return triggerEvent; }
		}
	}

	/// <summary>
	/// Input to external rule clear state
	/// </summary>
	public sealed class RuleClearStateExternal
	{
		/// <summary>
		/// Id of the rule to reset
		/// </summary>
		public Guid RuleId { get; private set; }

		/// <summary>
		/// RuleClearStateExternal constructor
		/// </summary>
		/// <param name="ruleId">Valid ruleId like the ID reported by the rule managed event</param>
		public RuleClearStateExternal(Guid ruleId)
		{
			// The private setter keeps the id fixed after construction; Guid.Empty is not rejected
			// here.
			RuleId = ruleId;
		}
	}
}
