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
    /// A map browse layer kind that the server does not know or that is not currently
    /// licensed.
    /// </summary>
    [Datagram(typeof(UnknownMapLayerBrowseData))]
    public class UnknownBrowseLayer : BrowseLayer, IUnknownObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownBrowseLayer"/> class.
        /// </summary>
        public UnknownBrowseLayer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownBrowseLayer"/> class.
        /// </summary>
        public UnknownBrowseLayer(UnknownMapLayerBrowseData layer) : base(layer)
        {
        }

        /// <inheritdoc/>
        public override MapLayerBrowseData WcfObject
        {
            // A layer of an unknown kind must never reach a client, so asking for its contract
            // always throws.
            get { throw new InvalidOperationException("This method should never be called, never return an unknown browse layer to a client"); }
        }

        public override Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LayerAuditParameters parameters)
        {
            // Writes no audit entry for unknown layers and completes at once.
            return Task.FromResult(true);
        }
    }
}
