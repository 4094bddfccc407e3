using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The definition type from a rule determines what part of the rule is returned.
    /// FlagsAttribute is used to allow for the combination of definition parts to be returned from any given method. 
    /// </summary>
    [Flags]
    public enum DefinitionType
    {
        /// <summary>
        /// Returns the type part of the definition.
        /// </summary>
        Type = 0x1,
        /// <summary>
        /// Returns the condition list part of the definition.
        /// </summary>
        ConditionList = 0x2,
        /// <summary>
        /// Returns the start action list part of the definition.
        /// </summary>
        StartActionList = 0x4,
        /// <summary>
        /// Returns the stop action list part of the definition.
        /// </summary>
        StopActionList = 0x8
    }
}
