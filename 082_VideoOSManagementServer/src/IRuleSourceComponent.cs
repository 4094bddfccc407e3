using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{   
    /// <summary>
    /// Component exposing functions for working with rule sources.
    /// </summary>
    public interface IRuleSourceComponent : IDisposable
    {
        /// <summary>
        /// Query a set of rule sources
        /// </summary>
        /// <param name="dataCollectorId"></param>
        /// <param name="ids">The state rule ids to search the sources for</param>
        /// <param name="generateSources">Is source lookup required</param>
        /// <returns>A set of rule sources</returns>
        List<RuleSource> QueryRuleSourcesByIds(int dataCollectorId, string[] ids, bool generateSources);

        /// <summary>
        /// Looks up a single source by its own id; QueryRuleSourcesByCounterId instead returns
        /// every source of one counter rule.
        /// </summary>
        RuleSource QueryRuleSourceById(string ruleSourceId);

        List<RuleSource> QueryRuleSourcesByCounterId(string counterRuleId);

        /// <summary>
        /// Create and Update both take a complete RuleSource; Delete needs only the source id.
        /// </summary>
        void CreateRuleSource(RuleSource newRuleSource);

        void UpdateRuleSource(RuleSource newRuleSource);

        void DeleteRuleSource(string sourceId);
    }
}
