using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services.Security.Data;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    /// <summary>
    /// A map item
    /// </summary>
    public abstract class Item : IItem, IProperties, IAuditable<ItemAuditParameters>, IAuthorizable<ItemAuthorizationParameters>, IWcfObjectConvertible<MapItemData>
    {
        /// <inheritdoc/>
        public abstract MapItemData WcfObject { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Item"/> class.
        /// </summary>
        protected Item()
        {
            // Registers the copy mapping and the property definitions for the concrete type, so
            // Properties and UpdateProperties work for each subclass.
            CopyPropertyHelper.AddPropertyMap<Item, MapItemData>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Item"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is <c>null</c>.</exception>
        protected Item(MapItemData item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            CopyPropertyHelper.AddPropertyMap<Item, MapItemData>();
            // Copies the matching values, such as Id, LayerId, Name and Note, from the contract.
            // Subclasses add their own fields after this.
            CopyPropertyHelper.CopyMatchingProperties(item, this);
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        /// <summary>
        /// Subclasses override this to add their own fields, and should call this base method so
        /// the shared fields are still written.
        /// </summary>
        protected virtual void WcfObjectCopyData(MapItemData item)
        {
            CopyPropertyHelper.CopyMatchingProperties(this, item);
        }

        /// <summary>
        /// Gets or sets the id of the item
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the layer to which this item belongs
        /// </summary>
        public Guid LayerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the item
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the user note
        /// </summary>
        public string Note { get; set; }

        /// <inheritdoc />
        public ReadOnlyCollection<PropertyName> PropertyNames => PropertyDataHelper.PropertyNames(GetType());

        /// <summary>
        /// Returns the result reported by the helper for the given property values.
        /// </summary>
        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData)
        {
            return PropertyDataHelper.UpdateProperties(this, propertyData);
        }

        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);

        /// <inheritdoc />
        public virtual async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, Logger.AuditAction auditAction, ItemAuditParameters parameters)
        {
            if (serviceContainer == null) throw new ArgumentNullException(nameof(serviceContainer));
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            // Only Changed produces an entry, and it is logged against the map rather than the
            // item. Every other action is ignored here.
            switch (auditAction)
            {
                case Logger.AuditAction.Changed:
                    await serviceContainer.AuditLogger.LogMapChangedAsync(
                        userIds, parameters.Map.Id, parameters.Map.Name);
                    break;
            }
        }

        /// <inheritdoc />
        public virtual Task<AuthorizationType> IsAuthorized(IServiceContainer serviceContainer, UserId[] userIds, ItemAuthorizationParameters parameters)
        {
            // Allows every operation by default. Subclasses override this to restrict access.
            return Task.FromResult(AuthorizationType.Ok);
        }
    }
}
