using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Alarms.Security.Credentials.SoapApi
{
    /// <summary>
    /// The users that may see the alarms of an object, for a caller authenticated by its
    /// credentials.
    /// </summary>
    [ServiceContract(Name = "IAlarmSecurity", Namespace = "http://videoos.net/2/CentralServerAlarmSecurity", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmSecurity
    {
        [OperationContract]
        Identity[] GetUsersPermittedByObject(string objectId);

        [OperationContract]
        Identity[] GetAllUsers();
    }
}
