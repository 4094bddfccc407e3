/*
 * Immutable record of a visual element's id, owner id, relation id, server GUID and associated
 * users, all fixed at construction.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class RelationVisualElement
    {
        private string _id;
        private string _visualOwnerId;
        private string _relationId;
        private Guid _serverId;
        private IUser[] _userIds;

        public RelationVisualElement(string Id, string visualOwnerId, string relationId, Guid serverId, IUser[] userIds)
        {
            _id = Id;
            _visualOwnerId = visualOwnerId;
            _relationId = relationId;
            _serverId = serverId;
            // Stores the caller's array reference, not a copy, so later changes to that array show
            // through UserIds.
            _userIds = userIds;
        }

        public string Id { get { return _id; } }

        public string VisualOwnerId { get { return _visualOwnerId; } }

        public string RelationId { get { return _relationId; } }

        public Guid ServerId { get { return _serverId; } }

        public IUser[] UserIds { get { return _userIds; } }
    }
}
