/*
 * Request pairing a request id with a kind Guid and a server id array; the array is stored by
 * reference, so changes the caller makes to it show through ServerIds.
 */
using System;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class GetUsersPermittedByKindOnServerRequestObject : RequestObject
    {
        private Guid _type;
        private string[] _serverIds;

        public Guid Type
        {
            get { return _type; }
        }

        public string[] ServerIds
        {
            get { return _serverIds; }
        }

        public GetUsersPermittedByKindOnServerRequestObject(int requestId, Guid type, string[] serverIds)
            : base(requestId)
        {
            _type = type;
            _serverIds = serverIds;
        }
    }
}
