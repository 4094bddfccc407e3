/*
 * Adapts the map domain's status query to the intercommunication client. Each IUser is copied
 * field by field into an InterCommunicationUserID, with its Type converted to a constant by
 * UserTypeConstants, and the array is passed with the ID straight to the client's GetStatus. The
 * retriever uses the client it was given and closes it on the first Dispose; later Dispose calls
 * do nothing.
 */
using System;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;

namespace VideoOS.EventServer.Maps.Infrastructure.InterCommunication
{
    public class InterCommunicationRemoteStatusRetriever : IRemoteStatusRetriever, IDisposable
    {
        private readonly InterCommunicationCommandClient _client;
        private bool _disposed;

        public InterCommunicationRemoteStatusRetriever(InterCommunicationCommandClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public MapObjectState[] GetStatus(IUser[] userIDs, string ID)
        {
            // An empty userIDs array produces an empty ids array that is still sent to the client,
            // while a null array throws from Select.
            var ids = userIDs.Select(userID => new InterCommunicationUserID
            {
                Name = userID.Name,
                SID = userID.Sid,
                Location = userID.Location,
                Deleted = userID.Deleted,
                Description = userID.Description,
                DisplayName = userID.DisplayName,
                DistinguishedName = userID.DistinguishedName,
                MemberOf = userID.MemberOf,
                Members = userID.Members,
                Type = UserTypeConstants.ConvertToConstant(userID.Type)
            }).ToArray();

            return _client.GetStatus(ids, ID);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _client?.Close();
            }

            _disposed = true;
        }
    }
}
