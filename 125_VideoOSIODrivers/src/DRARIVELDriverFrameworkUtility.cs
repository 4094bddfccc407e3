/*
 * Returns MainDefinition.Clone of the activation definition, so callers get the clone rather than
 * the passed instance.
 */
using VideoOS.Common.Integration.Definition;

namespace VideoOS.IO.Drivers
{
    internal static class DRARIVELDriverFrameworkUtility
    {
        internal static MainDefinition BuildMainDefinition(MainDefinition activationDefinition)
        {
            MainDefinition mainDefindition = activationDefinition.Clone();
            return mainDefindition;
        }
	}
}
