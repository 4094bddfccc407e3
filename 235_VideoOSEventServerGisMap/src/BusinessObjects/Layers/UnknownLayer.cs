using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    /// <summary>
    /// A map layer kind that the server does not know or that is not currently
    /// licensed.
    /// </summary>
    [Datagram(typeof(UnknownMapLayerData))]
    public class UnknownLayer : Layer, IUnknownObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownLayer"/> class.
        /// </summary>
        public UnknownLayer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownLayer"/> class.
        /// </summary>
        public UnknownLayer(UnknownMapLayerData layer) : base(layer)
        {
        }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            // Layers of an unknown or unlicensed kind are never sent to clients, so reading this
            // property always throws.
            get { throw new InvalidOperationException("This method should never be called, never return an unknown layer to a client"); }
        }

        /// <inheritdoc />
        public override Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            // Returns a task that is already complete, so no audit entry is ever written for an
            // unknown layer.
            return Task.FromResult(true);
        }
    }
}
