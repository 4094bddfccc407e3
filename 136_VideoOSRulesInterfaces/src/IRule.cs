using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Entity interface to be able to store rules. Note that the rule interface is also extended for enterprise purposes with additional information.
    /// <see cref="IRuleProcessor"/>
    /// <see cref="IRuleConfigurationProcessing"/>
    /// </summary>
    public interface IRule
    {
        /// <summary>The start rule. Null if not defined.</summary>
        ISubRule StartRule { get; }

        /// <summary>The stop rule. Null if not defined.</summary>
        ISubRule StopRule { get; }

        /// <summary>Indicates whether the rule is enabled.</summary>
        bool Enabled { get; }

        /// <summary>The rule ID from DRARIVEL. Used to identify rule.</summary>
        Guid ID { get; }

        /// <summary>The rule name</summary>
        string Name { get; }
    }
}
