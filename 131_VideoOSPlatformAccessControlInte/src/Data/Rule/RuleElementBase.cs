namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Base class for events, sources, time profiles, and actions in a rule
    /// </summary>
    public abstract class RuleElementBase
    {
        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal abstract object ToDataClass();
    }
}
