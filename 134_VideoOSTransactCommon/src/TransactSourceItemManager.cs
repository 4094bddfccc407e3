using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Transact;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Common.Licensing;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Item manager handle methods related to the Transact Source item
    /// </summary>
    public class TransactSourceItemManager : ItemManager, ITransactSourceItemManager
    {
        /// <summary>
        /// Shared with the plugin definition and not owned here, so this manager never disposes it.
        /// </summary>
        private readonly LicenseManager _licenseManager;

        /// <summary>
        /// Access the licence manager. This instance is created once when the plugin starts.
        /// </summary>
        public LicenseManager LicenseManager => _licenseManager;

        /// <summary>
        /// Constructor takes the shared LicenseManager instance from the PluginDefinition
        /// </summary>
        /// <param name="licenseManager"></param>
        public TransactSourceItemManager(LicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Gets child items below Server Configuration / Transact Sources
        /// </summary>
        public override List<Item> GetItems()
        {
            var sources = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactSource);
            // Each item is given the shared license manager; a null configuration result becomes
            // an empty list.
            return sources == null ? new List<Item>() : sources.ConvertAll(item => (Item)new TransactSourceItem(item, _licenseManager));
        }

        /// <summary>
        /// Get a specific transact source
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns></returns>
        public override Item GetItem(FQID fqid)
        {
            // A null FQID or one of another kind yields null, so this manager only answers for
            // sources.
            if (fqid != null && fqid.Kind == TransactKind.TransactSource)
            {
                var item = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.TransactPluginId, TransactKind.TransactSource, fqid.ObjectId);
                return item == null ? null : new TransactSourceItem(item, _licenseManager);
            }

            return null;
        }

        /// <summary>
        /// Get a specific Transact Source
        /// </summary>
        public TransactSourceItem GetSourceItem(Guid objectId)
        {
            var item = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.TransactPluginId, TransactKind.TransactSource, objectId);
            return item == null ? null : new TransactSourceItem(item, _licenseManager);
        }

        /// <summary>
        /// Unique name check for changing name on existing transaction source
        /// </summary>
        /// <param name="newTransactionSourceName"></param>
        /// <param name="sourceId"></param>
        /// <returns></returns>
        public bool IsNewNameUnique(string newTransactionSourceName, Guid sourceId)
        {
            var itemList = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactSource);
            // The source being renamed is excluded by id, so keeping its own name counts as
            // unique; matching is case-sensitive.
            return !itemList.Any(item => item.Name.Equals(newTransactionSourceName) && item.FQID.ObjectId != sourceId);
        }

        /// <summary>
        /// Used before creating a source, where no existing item is excluded; matching is
        /// case-sensitive.
        /// </summary>
        public bool IsNameUnique(string transactSourceName)
        {
            var itemList = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.TransactPluginId, null, TransactKind.TransactSource);
            return !itemList.Any(item => item.Name.Equals(transactSourceName));
        }
    }
}
