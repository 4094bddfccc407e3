using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Pacs;

// ReSharper disable once CheckNamespace
namespace VideoOS.PriteTia.Communication.Clients
{
    /// <summary>
    /// WCF service client for user port service operations
    /// </summary>
    public class UserClientWrapper : ClientWrapper<UserPortClient, UserPort>
    {
        /// <summary>
        /// Creates new instance of UserClientWrapper
        /// </summary>
        /// <param name="baseUri">The base URI of the service</param>
        /// <param name="userName">Vapix user</param>
        /// <param name="password">User password</param>
        public UserClientWrapper(Uri baseUri, string userName, string password) 
            : base(baseUri, userName, password)
        {

        }

        /// <summary>
        /// Creates <see cref="UserPortClient"/> instance
        /// </summary>
        /// <returns>The <see cref="UserPortClient"/> instance</returns>
        protected override UserPortClient CreateClient()
        {
            var client = new UserPortClient(new VapixBinding(), new VapixEndpoint(BaseUri));

            // Endpoint behaviors must be added before the channel opens, so they are set here
            // while the client is still new.
            client.ChannelFactory.Endpoint.Behaviors.Add(new FaultDetailBehavior());
            // The stored login is set on every client this wrapper creates, so each retried call
            // sends it again.
            client.ClientCredentials.UserName.UserName = UserName;
            client.ClientCredentials.UserName.Password = Password;

            return client;
        }

        /// <summary>
        /// Gets list of <see cref="User"/>
        /// </summary>
        /// <returns>The list of <see cref="User"/></returns>
        public async Task<IEnumerable<User>> GetUsersAsync()
        {
            var users = new List<User>();
            string nextReference = null;

            do
            {
                // Asks for at most 100 users per page. A null reference starts from the first
                // user; later pages pass the reference the previous response returned.
                var request = new GetUserListRequest(100, nextReference);

                var response = await CallWithRetryAsync<GetUserListResponse>(client => (callback, state) => client.BeginGetUserList(request, callback, state), 
                    client => result => client.EndGetUserList(result));

                users.AddRange(response.User);
                nextReference = response.NextStartReference;
            } while (!string.IsNullOrEmpty(nextReference));

            return users;
        }

        /// <summary>
        /// Gets users by provided user ids
        /// </summary>
        public async Task<User[]> GetUsersAsync(string[] userIds)
        {
            // The ids are passed through as given, so an empty array yields whatever the service
            // returns for no ids.
            var request = new GetUserRequest(userIds);

            var response = await CallWithRetryAsync<GetUserResponse>(client => (callback, state) => client.BeginGetUser(request, callback, state), 
                client => result => client.EndGetUser(result));

            return response.User;
        }

        public async Task<User> GetUserByCredentialIdAsync(string credentialId)
        {
            var request = new GetUserInfoByCredentialTokenRequest(credentialId);

            var response = await CallWithRetryAsync<GetUserInfoByCredentialTokenResponse>(client => (callback, state) => client.BeginGetUserInfoByCredentialToken(request, callback, state),
                client => result => client.EndGetUserInfoByCredentialToken(result));

            // Only the first match is used; its token is looked up again to get the full user.
            // Returns null when no user holds the credential, and also when that second lookup
            // returns nothing.
            return (response.UserInfo.Length > 0) 
                ? (await GetUsersAsync(new[] { response.UserInfo[0].token })).FirstOrDefault() 
                : null;
        }
    }
}
