using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This manager is responcible for posting update messages to all datacollectors who may require these updates.
    /// </summary>
    internal interface IPerfomanceCounterUpdatesManager
    {
        /// <summary>
        /// Post update message when a counter definition has been updated
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="newConfig">The new config definition</param>
        /// <param name="oldConfig">The old config definition</param>
        /// <returns></returns>
        Task<bool> PostUpdatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig,PerformanceStateRuleConfig oldConfig);

        /// <summary>
        /// Post deleted message when a counter definition has been deleted
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="oldConfig">The old config definition</param>
        /// <returns></returns>
        Task<bool> PostDeletedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig oldConfig);

        /// <summary>
        /// Post created message when a new counter definition has been created
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="newConfig">The new config definition</param>
        /// <returns></returns>
        Task<bool> PostCreatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig);

        /// <summary>
        /// Post deleted message when a sources has been deleted for a counter 
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="existingRuleSource"></param>
        /// <returns></returns>
        Task<bool> PostDeletedSources(IGeminiRequestContext requestContext, RuleSource existingRuleSource);

        /// <summary>
        /// Post updated source message indicating that the sources has been updated
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="newSource">The updated sources</param>
        /// <param name="oldSource">The original sources</param>
        /// <returns></returns>
        Task<bool> PostUpdatedSources(IGeminiRequestContext requestContext, RuleSource newSource, RuleSource oldSource);

        /// <summary>
        /// Post created sources messages fro a create new source definition
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="newSource">The new source created</param>
        /// <returns></returns>
        Task<bool> PostCreatedSources(IGeminiRequestContext requestContext, RuleSource newSource);
    }
}
