using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.GisMap.Services.Clustering {

    /// <summary>
    /// Filter which accepts only item changed messages
    /// related to items of the GIS map kinds.
    /// </summary>
    public class MapItemChangedMessageFilter : MessageIdFilter {
        /// <summary>
        /// These are DRARIVEL kinds registered by GIS Map plugin
        /// </summary>
        public ISet<Guid> GisMapKinds { get; }

        public MapItemChangedMessageFilter(ISet<Guid> gisMapKinds) : base("Server.DrarivelItemChangedIndication") {
            GisMapKinds = gisMapKinds;
        }
        /// <summary>
        /// Accepts only the item changed message id with a related FQID whose kind is one of the
        /// GIS map kinds.
        /// </summary>
        public override bool Match(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender) {
            message.ValidateNotNull(nameof(message));
            return base.Match(message, destination, sender) &&
                message.RelatedFQID != null &&
                GisMapKinds.Contains(message.RelatedFQID.Kind);
        }
    }
}
