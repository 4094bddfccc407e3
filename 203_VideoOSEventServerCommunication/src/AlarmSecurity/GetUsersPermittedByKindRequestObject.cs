/*
 * Request pairing a request id with a kind Guid; both are fixed at construction and exposed
 * read-only.
 */
using System;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class GetUsersPermittedByKindRequestObject : RequestObject
    {
        private Guid _type;
        public Guid Type
        {
            get { return _type; }
        }

        public GetUsersPermittedByKindRequestObject(int requestId, Guid type)
            : base(requestId)
        {
            _type = type;
        }
    }
}
