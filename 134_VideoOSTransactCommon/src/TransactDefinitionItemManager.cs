using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Transact;
using VideoOS.Transact.Common.Configuration;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Item manager handle methods related to the Transact Definition item
    /// </summary>
    public class TransactDefinitionItemManager : ItemManager, ITransactDefinitionItemManager
    {
        /// <summary>
        /// Gets child items below Server Configuration / Transact Definitions
        /// </summary>
        public override List<Item> GetItems()
        {
            var items = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactDefinition);
            // A null result from the configuration becomes an empty list, so callers never need a
            // null check.
            return items == null ? new List<Item>() : items.ConvertAll(item => (Item)new TransactDefinitionItem(item));
        }

        /// <summary>
        /// Get a specific Transact Definition
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns></returns>
        public override Item GetItem(FQID fqid)
        {
            // A null FQID or one of another kind yields null rather than a lookup, so this manager
            // only answers for definitions.
            if (fqid != null && fqid.Kind == TransactKind.TransactDefinition)
            {
                var item = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.TransactPluginId, TransactKind.TransactDefinition, fqid.ObjectId);
                return item == null ? null : new TransactDefinitionItem(item);
            }
            return null;
        }

        /// <summary>
        /// Get a specific Transact Definition
        /// </summary>
        public TransactDefinitionItem GetTransactDefinitionItem(Guid objectId)
        {
            // Skips the kind check of GetItem because the kind is fixed here, and returns null
            // when the id is not configured.
            var item = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.TransactPluginId, TransactKind.TransactDefinition, objectId);
            return item == null ? null : new TransactDefinitionItem(item);
        }

        /// <summary>
        /// Check for a unique Transact Definition name before creating a new
        /// </summary>
        /// <param name="definitionName">definition name to check against</param>
        /// <returns>True for unique name</returns>
        public bool IsNameUnique(string definitionName)
        {
            var itemList = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactDefinition);
            // The comparison is ordinal and case-sensitive, so names differing only by case count
            // as unique.
            return !itemList.Any(item => item.Name.Equals(definitionName));
        }

        /// <summary>
        /// Check for a unique Transact Definition name before changing name
        /// </summary>
        /// <param name="definitionName">definition name to check against</param>
        /// <param name="configId">the id of the configuration to change name on</param>
        /// <returns>True for unique name</returns>
        public bool IsNewNameUnique(string definitionName, Guid configId)
        {
            var itemList = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactDefinition);
            // The item being renamed is excluded by id, so keeping its current name still counts
            // as unique.
            return !itemList.Any(item => item.Name.Equals(definitionName) && item.FQID.ObjectId != configId);
        }

        /// <summary>
        /// Find overlapping event names from other definitions
        /// </summary>
        /// <param name="ownerDefinitionId"></param>
        /// <param name="eventNames"></param>
        /// <returns></returns>
        public ISet<string> FindDuplicatedEventNamesInOtherDefinitions(Guid ownerDefinitionId, IEnumerable<string> eventNames)
        {
            // Built lazily, so every definition except the owner is read only when the
            // intersection below runs.
            var allEventNames =
                GetItems()
                    .Where(def => def.FQID.ObjectId != ownerDefinitionId)
                    .Cast<TransactDefinitionItem>()
                     .SelectMany(def => def.EventRules, (_, er) => er.Name);

            // Intersect removes repeats, so each clashing event name appears once; for example,
            // other names {A, B} and input {B, C, B} give {B}.
            var duplicated = new HashSet<string>(allEventNames.Intersect(eventNames));

            return duplicated;
        }
    }
}
