/*
 * One step that reports whether a ConfigurationItem is complete and yields property lists.
 * GetCurrentProperties hands back lastPropertyKey through out, and GetNextProperties takes a
 * parameter of that same name and type, so the current call comes first.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    interface IWizardStep
    {
        bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item);
        List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey);
        List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey);
    }
}
