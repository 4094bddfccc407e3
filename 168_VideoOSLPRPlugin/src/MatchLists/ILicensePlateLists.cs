/*
 * Async operations on match lists themselves, each keyed by Guid: add with a name, delete, modify
 * the name, property definitions and trigger events, and fetch all lists. Add, delete and modify
 * report their outcome as a bool.
 */
using System;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.MatchLists
{
    public interface ILicensePlateLists
    {
        Task<bool> AddMatchListAsync(Guid id, string name);
        Task<bool> DeleteMatchListAsync(Guid id);
        Task<bool> ModifyMatchListAsync(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents);
        Task<LicensePlateList[]> GetMatchListsAsync();
    }
}
