using System;

namespace VideoOS.Common.Integration.Rule
{
	/// <summary>
	/// Exceptions thrown by the Rule Engine.
	/// </summary>
	[Serializable]
	public class RuleException : Exception
	{
		/// <summary>
		/// Constructs an empty exception.
		/// </summary>
		public RuleException()
		{
		}

		/// <summary>
		/// Constructs a new exception with a specified message.
		/// </summary>
		/// <param name="message">Message describing the exception</param>
		public RuleException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructs a new exception with a specified message and an inner exception.
		/// </summary>
		/// <param name="message">Message describing the exception</param>
		/// <param name="inner">Exception leading to the exception</param>
		public RuleException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}

	/// <summary>
	/// Exception indicating an invalid rule.
	/// </summary>
	[Serializable]
	public class InvalidRuleException : RuleException
	{
		/// <summary>
		/// Constructs an InvalidRuleException object.
		/// </summary>
		/// <param name="message">Description of why the rule is invalid.</param>
		public InvalidRuleException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Exception indicating a invalid configuration.
	/// </summary>
	[Serializable]
	public class RuleConfigurationException : RuleException
	{
		/// <summary>
		/// Constructs a RuleConfigurationException object.
		/// </summary>
		/// <param name="message">Description of the rule configuration error.</param>
		public RuleConfigurationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructs a RuleConfigurationException object.
		/// </summary>
		/// <param name="message">Description of the rule configuration error.</param>
		/// <param name="inner">Exception that indicated the configuration error.</param>
		public RuleConfigurationException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
