using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A shape file layer
    /// </summary>
    [DatabaseTypeName(@"ShapeFileLayer")]
    [Datagram(typeof(ShapeFileLayerData))]
    public class ShapeFileLayer : ProjectionSupportedLayer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFileLayer"/> class.
        /// </summary>
        public ShapeFileLayer()
        {
            // Registered in addition to the projection-layer mapping that the base constructor
            // registers.
            CopyPropertyHelper.AddPropertyMap<ShapeFileLayer, ShapeFileLayerData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFileLayer"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="shapeFileLayer"/> is <c>null</c>.</exception>
        public ShapeFileLayer(ShapeFileLayerData shapeFileLayer) : base(shapeFileLayer)
        {
            if (shapeFileLayer == null)
                throw new ArgumentNullException(nameof(shapeFileLayer));

            CopyPropertyHelper.AddPropertyMap<ShapeFileLayer, ShapeFileLayerData>();
            // Copies the colours and the repository id. SRID, the extent and the transform come
            // from the base constructor.
            CopyPropertyHelper.CopyMatchingProperties(shapeFileLayer, this);
        }

        /// <inheritdoc />
        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            // The base classes write the shared and projection fields first. This copy adds the
            // shape-file fields.
            base.WcfObjectCopyData(layer);
            var shapeFileLayer = layer as ShapeFileLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, shapeFileLayer);
        }

        [RepositoryProperty]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Gets or sets fillcolor for polygons in shape file
        /// </summary>
        [Property]
        public string FillColor { get; set; }

        /// <summary>
        /// Gets or sets linecolor for lines lines and polygon border in shape file
        /// </summary>
        [Property]
        public string LineColor { get; set; }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            get
            {
                // A new contract is built on each read.
                var shapeFileLayer = new ShapeFileLayerData();
                WcfObjectCopyData(shapeFileLayer);
                return shapeFileLayer;
            }
        }

        /// <inheritdoc />
        public override async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            // Throws before any audit entry is written.
            if (serviceContainer == null) throw new ArgumentNullException(nameof(serviceContainer));
            switch (auditAction)
            {
                case AuditAction.Added:
                    await serviceContainer.AuditLogger.LogLayerCreatedAsync(userIds, Id, Name);
                    break;

                case AuditAction.Removed:
                    await serviceContainer.AuditLogger.LogLayerRemovedAsync(userIds, Id, Name);
                    break;

                default:
                    await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters);
                    break;
            }
        }
    }
}
