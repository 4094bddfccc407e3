/*
 * Holds a path pattern together with the pattern first given. Update replaces only the working
 * Pattern with a remainder and returns the same instance, so calls can be chained.
 */
namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class AutomationObjectSerializationPath
    {
        public string OriginalPattern { get; }

        public string Pattern { get; private set; }

        public AutomationObjectSerializationPath(string pattern)
        {
            OriginalPattern = Pattern = pattern;
        }

        internal AutomationObjectSerializationPath Update(string remainder)
        {
            Pattern = remainder;
            return this;
        }
    }
}
