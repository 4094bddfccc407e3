/*
 * Provides the common base for rule wizard steps. The three IWizardStep members are left abstract,
 * and the constructor builds one ActionDefinitionsProvider from the five proxies, which subclasses
 * share through _definitionsProvider. GetSelectedActionTypes splits the stored action list into
 * separate type names.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal abstract class StepBase: IWizardStep
    {
        protected readonly ActionDefinitionsProvider _definitionsProvider;

        public abstract bool IsComplete(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item);
        public abstract List<VideoOS.ConfigurationAPI.Property> GetCurrentProperties(
            IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, out string lastPropertyKey);
        public abstract List<VideoOS.ConfigurationAPI.Property> GetNextProperties(
            IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, string lastPropertyKey);

        
        protected StepBase(
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            _definitionsProvider = new ActionDefinitionsProvider(
                drarivelActionProxy,
                drarivelKindProxy,
                recorderPluginProxy,
                siteProxy,
                geminiApplicationCoreProxy);
        }


        /// <summary>
        /// Splits on ';' and trims each piece, so "A; B" gives "A" and "B", while a trailing ';'
        /// yields an empty entry. The sequence is lazy, so trimming runs only when it is
        /// enumerated.
        /// </summary>
        protected static IEnumerable<string> GetSelectedActionTypes(string actionsProperty)
        {
            return actionsProperty.Split(';').Select(s => s.Trim());
        }
    }
}
