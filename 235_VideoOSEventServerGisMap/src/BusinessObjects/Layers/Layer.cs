/*
 * Adds visibility, level and a rectangular Extent to BrowseLayer and converts them into
 * MapLayerData for the layer types derived from it. Construction registers the Layer to
 * MapLayerData property map after BrowseLayer's. The data constructor wraps the contract's Extent
 * in a new Rectangle. LayerAuditParameters carries the map that AuditLogAsync names when a change
 * is logged.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Interface.Data.Logger;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    public class LayerAuditParameters
    {
        public IBrowseMap Map { get; set; }
    }

    public abstract class Layer : BrowseLayer, ILayer
    {
        protected Layer() : base()
        {
            Extent = new Rectangle();
            CopyPropertyHelper.AddPropertyMap<Layer, MapLayerData>();
        }

        protected Layer(MapLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            CopyPropertyHelper.AddPropertyMap<Layer, MapLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);

            // If the contract has no Extent, none is created here, and WcfObjectCopyData then
            // sends an empty Rectangle's data.
            if (layer.Extent != null)
            {
                Extent = new Rectangle(layer.Extent);
            }
        }

        /// <summary>
        /// Copy properties from other to this that are not getter / setters
        /// </summary>
        /// <param name="layer"></param>
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            // Derived WcfObject getters pass MapLayerData subclasses, so ls is expected to be
            // non-null, and it is written right after.
            var ls = layer as MapLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, ls);
            ls.Extent = Extent != null ? Extent.WcfObject : new Rectangle().WcfObject;
        }

        #region ILayer

        public bool IsVisible { get; set; }

        [Property]
        public Rectangle Extent { get; set; }

        public Guid LevelId { get; set; }

        #endregion

        #region IAuditableBrowseMapLayer Members

        public override async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }
            // parameters is required for every action, even for actions that log nothing.
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            switch (auditAction)
            {
                // Only Changed is logged, as a change of parameters.Map by its Id and Name, so Map
                // must be set for this case, and other actions complete without logging.
                case AuditAction.Changed:
                    await serviceContainer.AuditLogger.LogMapChangedAsync(userIds, parameters.Map.Id, parameters.Map.Name);
                    break;
            }
        }

        #endregion
    }
}
