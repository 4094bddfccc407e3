/*
 * A VmoSecurityCommunication set up for trigger checks: it gives the base class the action id
 * TRIGGER and a single namespace mapping, from the TriggerEvent kind to the user-defined event
 * namespace.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Security
{
    internal class VmoEventTriggerSecurityCommunication : VmoSecurityCommunication
    {
        private const string AuthorizationActionId = "TRIGGER";

        private static readonly Dictionary<Guid, Guid> NamespaceIds = new Dictionary<Guid, Guid>
        {
            {Kind.TriggerEvent, SecurityNamespaceIdentifier.UserDefinedEvent}
        };

        public VmoEventTriggerSecurityCommunication(ConfigHost configHost) : 
            base(configHost, NamespaceIds, AuthorizationActionId)
        {
        }
    }
}
