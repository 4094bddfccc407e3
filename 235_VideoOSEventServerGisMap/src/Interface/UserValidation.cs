/*
 * Abstract, asynchronous user validation that resolves either the identity of the running service
 * or a given token to a UserId. One shared implementation is held in Instance.
 */
using System.Threading.Tasks;

using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class UserValidation
    {
        private static UserValidation _instance;

        public abstract Task<UserId> ValidateCurrentServiceIdentityAsync();
        public abstract Task<UserId> ValidateTokenAsync(string token);

        public static UserValidation Instance { get => _instance; protected set => _instance = value; }
    }
}
