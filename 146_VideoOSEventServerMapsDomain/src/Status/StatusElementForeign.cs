using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for an element of type Resource, MapRelation, Map, or Site
	/// </summary>
    public class StatusElementForeign : StatusElement
    {
        private string _parentID;
        private string _parentOwnerID;
        private IUser[] _userIds;
        private IVisualElementStatusProvider _visualElementStatusProvider;

		/// <summary>
		/// StatusElement constructor
		/// </summary>
		/// <param name="id">ID for the element</param>
		/// <param name="ownerId">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		/// <param name="serverId">Server Id of the server of this element (or the server of the owner)</param>
		/// <param name="parentId">ID of parent element</param>
		/// <param name="parentOwnerId">ID of parent element owner</param>
		/// <param name="userIds">Users associated with manager</param>
		/// <param name="visualElementStatusProvider">provides status from VisualElementStatus</param>
		public StatusElementForeign(string id, string ownerId, Guid type, Guid serverId, 
			string parentId, string parentOwnerId, IUser[] userIds, IVisualElementStatusProvider visualElementStatusProvider)
            : base(id, ownerId, type, serverId)
        {
            _parentID = parentId;
            _parentOwnerID = parentOwnerId;
            _userIds = userIds;
            _visualElementStatusProvider = visualElementStatusProvider;
        }

        /// <summary>
        /// StatusElement constructor
        /// </summary>
        /// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        /// <param name="parentId">ID of parent element</param>
        /// <param name="parentOwnerId">ID of parent element owner</param>
        /// <param name="userIds">Users associated with manager</param>
        /// <param name="visualElementStatusProvider">provides status from VisualElementStatus</param>
        public StatusElementForeign(IVisualElementStorage visualElementStorage, string parentId, string parentOwnerId, IUser[] userIds, IVisualElementStatusProvider visualElementStatusProvider)
            : base(visualElementStorage)
        {
            _parentID = parentId;
            _parentOwnerID = parentOwnerId;
            _userIds = userIds;
            _visualElementStatusProvider = visualElementStatusProvider;
        }

        #region Overrides from StatusElement

		/// <summary>
		/// Update status information
		/// </summary>
		/// <param name="rights">List of what the user has rights for</param>
		public override void UpdateState(HashSet<string> rights)
        {
            // Set default values
            State = VisualElementStateTypes.Unknown;

            // Status is taken from the parent element and its owner, not from this element's own
            // id. The base update is not called, so the alarm counts are not reset here and
            // children are not updated.
            VisualElementStatus status = _visualElementStatusProvider.GetStatus(_userIds, _parentID, _parentOwnerID);

            // With no status, the state stays Unknown and the alarm values from earlier calls
            // remain.
            if (status != null)
            {
                State = status.State;
                // A null rights set throws here, but only when a status was found.
                if (rights.Contains("AlarmReadRights"))
                {
                    NewAlarms = status.NewAlarms;
                    InProgressAlarms = status.InProgressAlarms;
                }
            }
        }
        #endregion
    }
}
