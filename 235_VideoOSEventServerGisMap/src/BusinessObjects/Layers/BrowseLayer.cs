/*
 * Base business object for a map layer, holding identity, name, note, order and modifiers and
 * converting them to MapLayerBrowseData. Construction registers the property map and the property
 * definitions for the runtime type, so a subclass instance registers under its own type. The data
 * constructor copies matching values from the contract between those two steps. Derived layers
 * override WcfObjectCopyData and WcfObject, each calling the base copy first, and the IProperties
 * members hand this instance or its type to PropertyDataHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    public class BrowseLayer : IBrowseLayer
    {
        public BrowseLayer()
        {
            CopyPropertyHelper.AddPropertyMap<BrowseLayer, MapLayerBrowseData>();
            // GetType() yields the most derived type, so an ImageLayer registers ImageLayer's
            // definitions here, not BrowseLayer's.
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        public BrowseLayer(MapLayerBrowseData layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<BrowseLayer, MapLayerBrowseData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected virtual void WcfObjectCopyData(MapLayerBrowseData layer)
        {
                // Overrides call this first, then copy their own values onto the same contract
                // object.
                CopyPropertyHelper.CopyMatchingProperties(this, layer);
        }

        #region IBrowseLayer Properties

        public Guid Id { get; set; }
        public Guid MapId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public int Order { get; set; }
        [Property]
        public int Modifiers { get; set; }
        #endregion

        #region IWcfObjectConvertible<MapLayerBrowseData> Members

        public virtual MapLayerBrowseData WcfObject
        {
            get
            {
                var result = new MapLayerBrowseData();
                WcfObjectCopyData(result);
                return result;
            }
        }

        #endregion

        #region IProperties implementation

        public ReadOnlyCollection<PropertyName> PropertyNames
        {
            get
            {
                return PropertyDataHelper.PropertyNames(GetType());
            }
        }

        /// <summary>
        /// Returns PropertyDataHelper's result unchanged, and that helper decides what true or
        /// false means.
        /// </summary>
        public bool UpdateProperties(IEnumerable<PropertyData> propertyData)
        {
            return PropertyDataHelper.UpdateProperties(this, propertyData);
        }

        public ReadOnlyCollection<PropertyData> Properties
        {
            get
            {
                return PropertyDataHelper.Properties(this);
            }
        }

        #endregion

        #region IAuditableBrowseMapLayer Members

        /// <summary>
        /// Completes at once and logs nothing, and subclasses override it to record audit entries.
        /// </summary>
        public virtual Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, Logger.AuditAction auditAction, LayerAuditParameters parameters)
        {
            return Task.FromResult(true);
        }

        #endregion

    }
}
