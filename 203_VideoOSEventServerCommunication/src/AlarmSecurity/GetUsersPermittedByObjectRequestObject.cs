/*
 * Request pairing a request id with a single object id, set once in the constructor and exposed
 * read-only.
 */
namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class GetUsersPermittedByObjectRequestObject : RequestObject
    {
        private string _objectId;
        public string ObjectId
        {
            get { return _objectId; }
        }

        public GetUsersPermittedByObjectRequestObject(int requestId, string objectId)
            : base(requestId)
        {
            _objectId = objectId;
        }
    }
}
