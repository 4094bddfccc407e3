/*
 * A Rule is identified by a Guid and holds an enabled flag plus an optional start sub rule and
 * stop sub rule. Assigning a sub rule through StartRule or StopRule also sets that sub rule's
 * back-reference to this Rule and marks its role. SubRule carries the trigger, condition and
 * action array, and stores its start/stop role in one boolean, so IsStartRule and IsStopRule are
 * always opposites. The concrete kinds fix the RuleType: event, time interval (with an
 * interval-started flag) and timer (with an integer value, reporting it cannot be a start rule).
 */
using System;

namespace VideoOS.Shared.Rule
{
	public sealed class Rule
	{
		#region Private fields
		private Guid ruleId;
		private bool enabled;
		private SubRule startRule;
		private SubRule stopRule;
		#endregion

		public Rule(Guid ruleId)
		{
			this.ruleId = ruleId;
			// A new rule starts disabled with neither sub rule attached.
			this.enabled = false;
			this.startRule = null;
			this.stopRule = null;
		}

		#region Public properties
		public Guid ID
		{
			get { return ruleId; }
		}
		
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public SubRule StartRule
		{
			get { return startRule; }
			set
			{
				// Assigning null only clears the field; the previously attached sub rule keeps its
				// ParentRule and role flag.
				startRule = value;
				// Set the inverse parent reference and indicate that this is a start sub rule
				if (startRule != null)
				{
					startRule.ParentRule = this;
					startRule.IsStartRule = true;
				}
			}
		}

		public SubRule StopRule
		{
			get { return stopRule; }
			set
			{
				stopRule = value;
				// Set the inverse parent reference and indicate that this is a stop sub rule
				if (stopRule != null)
				{
					stopRule.ParentRule = this;
					stopRule.IsStopRule = true;
				}
			}
		}
		#endregion
	}

	public abstract class SubRule
	{
		protected Rule parent;
		protected RuleType type;

		protected RuleTrigger ruleTrigger;
		protected RuleCondition ruleCondition;
		protected IRuleAction[] ruleActions;
		/// <summary>
		/// The single flag behind both IsStartRule and IsStopRule; it starts false, so a new sub
		/// rule reads as a stop rule until it is assigned to StartRule.
		/// </summary>
		protected bool isStartSubRule;
	
		protected SubRule(RuleType ruleType)
		{
			this.type = ruleType;
			this.isStartSubRule = false;
		}

		#region Public properties
		public RuleType RuleType
		{
			get { return type; }
		}

		public Rule ParentRule
		{
			get { return parent; }
			set { parent = value; }
		}

		public RuleTrigger Trigger
		{
			get { return ruleTrigger; }
			set { ruleTrigger = value; }
		}

		public RuleCondition Condition
		{
			get { return ruleCondition; }
			set { ruleCondition = value; }
		}

		public IRuleAction[] Actions
		{
			get { return ruleActions; }
			set { ruleActions = value; }
		}

		public bool IsStartRule
		{
			get { return isStartSubRule; }
			set { isStartSubRule = value; }
		}

		/// <summary>
		/// Inverse view of the same flag: setting IsStopRule to true clears isStartSubRule, so a
		/// sub rule can never report both roles at once.
		/// </summary>
		public bool IsStopRule
		{
			get { return !isStartSubRule; }
			set { isStartSubRule = !value; }
		}

		public virtual bool CanBeStartRule
		{
			get { return true; }
		}
		#endregion
	}

	public class EventSubRule : SubRule
	{
		public EventSubRule()
			: base(RuleType.Event)
		{
		}
	}

	public class TimeIntervalSubRule : SubRule
	{
		/// <summary>
		/// Only stored and exposed here; its value is set and read by callers.
		/// </summary>
		private bool isIntervalStarted;

		public TimeIntervalSubRule()
			: base(RuleType.TimeInterval)
		{
		}

		#region Public properties
		public bool IsIntervalStarted
		{
			get { return isIntervalStarted; }
			set { isIntervalStarted = value; }
		}
		#endregion
	}

	public class TimerSubRule : SubRule
	{
		private int timerValue;

		public TimerSubRule()
			: base(RuleType.Timer)
		{
		}

		#region Public properties
		public int TimerValue
		{
			get { return timerValue; }
			set { timerValue = value; }
		} 
		
		/// <summary>
		/// Timer sub rules override the base default of true.
		/// </summary>
		public override bool CanBeStartRule
		{
			get { return false; }
		}
		#endregion
	}
}
