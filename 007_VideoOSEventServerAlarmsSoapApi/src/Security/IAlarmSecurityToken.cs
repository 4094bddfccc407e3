using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Alarms.Security.SoapApi
{
    /// <summary>
    /// The users that may see the alarms of an object, for a token-checked caller.
    /// </summary>
    [ServiceContract(Name = "IAlarmSecurityToken", Namespace = "http://videoos.net/2/CentralServerAlarmSecurityToken", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmSecurityToken
    {
        [OperationContract]
        Identity[] GetUsersPermittedByObject(string token, string objectId);

        [OperationContract]
        Identity[] GetAllUsers(string token);
    }
}
