using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Base exception from which all Rule Exceptions should derive.
    /// </summary>
    [Serializable]
    public class RuleException: Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RuleException(): base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        public RuleException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        /// <param name="inner">Exception that caused firing of this exception</param>
        public RuleException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Exception fired when rule is found to be invalid based on rule (xml) definition in configuration.
    /// </summary>
    [Serializable]
    public class InvalidRuleException : RuleException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        public InvalidRuleException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Exception fired whenever configuration of a rule or action fails due to improper 'syntax/semantics' of 'action/rule' definition.
    /// </summary>
    [Serializable]
    public class RuleConfigurationException : RuleException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        public RuleConfigurationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        /// <param name="inner">Exception that caused firing of this exception</param>
        public RuleConfigurationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
