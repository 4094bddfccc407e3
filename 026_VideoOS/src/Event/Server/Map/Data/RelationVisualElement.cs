using System;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// This class contains generic data about a visual element connection.
    /// It can for instance be a connection between two camera icons on a map.
    /// </summary>
    public class RelationVisualElement
    {
        /// <summary>
        /// Identifier of this relation itself; it is separate from the owner and the target ids.
        /// </summary>
        private string _id;
        private string _visualOwnerId; //Id of item who contains the relation e.g. a Camera on a Map, Id of a Map
        private string _relationId; //Id of the element the visually connects to
        /// <summary>
        /// Server that owns the relation.
        /// </summary>
        private Guid _serverId;
        /// <summary>
        /// Users the relation was built for; the array is stored and returned as the same
        /// reference.
        /// </summary>
        private UserId[] _userIds;

        /// <summary>
        /// All values are stored exactly as given and none are checked, so any of them may be null.
        /// </summary>
        public RelationVisualElement(string Id, string visualOwnerId, string relationId, Guid serverId, UserId[] userIds)
        {
            _id = Id;
            _visualOwnerId = visualOwnerId;
            _relationId = relationId;
            _serverId = serverId;
            _userIds = userIds;
        }

        public string Id
        {
            get { return _id; }
        }

        public string VisualOwnerId
        {
            get { return _visualOwnerId; }
        }

        public string RelationId
        {
            get { return _relationId; }
        }

        public Guid ServerId
        {
            get { return _serverId; }
        }

        public UserId[] UserIds
        {
            get { return _userIds; }
        }
    }
}
