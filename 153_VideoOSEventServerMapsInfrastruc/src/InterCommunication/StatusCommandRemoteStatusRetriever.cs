/*
 * Answers the map status query for servers that use the token-based protocol. Each call first
 * fetches a token, copies every IUser field by field into a MapUserId with its Type converted by
 * UserTypeConstants, and sends the token, ID and user array to GetStatusByUserIds. Both
 * collaborators are required at construction, and both are closed on the first Dispose; later
 * Dispose calls do nothing.
 */
using System;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using MapObjectState = VideoOS.EventServer.Maps.Domain.Dto.MapObjectState;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;

namespace VideoOS.EventServer.Maps.Infrastructure.InterCommunication
{
    public class StatusCommandRemoteStatusRetriever : IRemoteStatusRetriever, IDisposable
    {
        private readonly StatusCommandToken2Client _client;
        private readonly IXpcoTokenRetriever _xpcoTokenRetriever;
        private bool _disposed;

        public StatusCommandRemoteStatusRetriever(StatusCommandToken2Client client, IXpcoTokenRetriever xpcoTokenRetriever)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _xpcoTokenRetriever = xpcoTokenRetriever ?? throw new ArgumentNullException(nameof(xpcoTokenRetriever));
        }

        public MapObjectState[] GetStatus(IUser[] userIDs, string ID)
        {
            // A token is requested on every GetStatus call and is not cached here, so how long a
            // token lasts is left to the token retriever.
            var token = _xpcoTokenRetriever.GetToken();

            var ids = userIDs.Select(userID => new MapUserId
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

            // The argument order differs from the intercommunication client: token, then ID, then
            // users.
            return _client.GetStatusByUserIds(token, ID, ids);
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
                _xpcoTokenRetriever?.Close();
            }

            _disposed = true;
        }
    }
}
