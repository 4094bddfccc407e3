using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// General exception for rule functionality.
    /// </summary>
    [Serializable]
    public class RuleException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RuleException()
        {
        }

        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message"></param>
        public RuleException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public RuleException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Exception thrown if a rule is not valid.
    /// </summary>
    [Serializable]
    public class InvalidRuleException : RuleException
    {
        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message"></param>
        public InvalidRuleException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Exception thrown if a problem is found while configuring a rule.
    /// </summary>
    [Serializable]
    public class RuleConfigurationException : RuleException
    {
        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message"></param>
        public RuleConfigurationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public RuleConfigurationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
