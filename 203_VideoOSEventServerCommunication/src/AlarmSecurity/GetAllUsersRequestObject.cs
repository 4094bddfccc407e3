/*
 * Request that carries nothing but its request id, which it hands to RequestObject.
 */
namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class GetAllUsersRequestObject : RequestObject
    {
        public GetAllUsersRequestObject(int requestId)
            : base(requestId)
        {
        }
    }
}
