/*
 * Gives change-event handlers one way to turn a REST resource string into an FQID. GetSource asks
 * the resource converter first and, only when it returns null, builds the FQID itself from the
 * resource path and the item name.
 */
using System;
using System.Linq;
using VideoOS.Event.Server.Communication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform;

namespace VideoOS.Event.Server.EventHandlers
{
    abstract class ChangeEventHandler
    {
        protected readonly IRestResourceConverter _resourceConverter;
        protected readonly IServerIdProvider _typeConverter;

        protected ChangeEventHandler(IRestResourceConverter resourceConverter, IServerIdProvider typeConverter)
        {
            _resourceConverter = resourceConverter ?? throw new System.ArgumentNullException(nameof(resourceConverter));
            _typeConverter = typeConverter ?? throw new System.ArgumentNullException(nameof(typeConverter));
        }

        protected FQID GetSource(string sourceResource, string name)
        {
            return _resourceConverter.GetFQID(sourceResource) ?? GenerateFQID(sourceResource, name);
        }

        private FQID GenerateFQID(string resource, string name)
        {
            // The last '/'-separated segment must parse as a Guid, so "items/<guid>" yields that
            // Guid as ObjectId, while a trailing non-Guid segment makes Guid.Parse throw
            // FormatException.
            Guid identifier = Guid.Parse(resource.Split('/').Last());
            Guid kind = _resourceConverter.GetKindFromRestResource(resource);
            // The server id comes from the kind together with the default host GUID of
            // ServerConfigManager.
            FQID fqId = new FQID
            {
                ObjectId = identifier,
                Kind = kind,
                ObjectIdString = name,
                ServerId = _typeConverter.GetServerId(kind, ServerConfigManager.Instance.DefaultHostGuid)
            };
            return fqId;
        }
    }
}
