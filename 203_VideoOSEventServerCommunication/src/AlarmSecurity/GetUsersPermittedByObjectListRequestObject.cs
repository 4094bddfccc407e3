/*
 * Request pairing a request id with an object id array; the array is stored by reference, so later
 * changes by the caller show through ObjectIdList.
 */
namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class GetUsersPermittedByObjectListRequestObject : RequestObject
    {
        private string[] _objectIdList;
        public string[] ObjectIdList
        {
            get { return _objectIdList; }
        }

        public GetUsersPermittedByObjectListRequestObject(int requestId, string[] objectIdList)
            : base(requestId)
        {
            _objectIdList = objectIdList;
        }
    }
}
