using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// User model that can get the requested user model from the XPAM Authorization Server.
    /// </summary>
    public class GetUserModel
    {
        /// <summary>
        /// Id of the requested user. A unique id generate in the XPAM Authorization server.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// The user name of the requested user, this user name in case of external user
        /// can be a concatenated user name.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// The description of the registered user.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Flag can be either true or false to determine if the user with which password the user an change their password.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [can change password]; otherwise, <c>false</c>.
        /// </value>
        public bool CanChangePassword { get; set; }

        /// <summary>
        /// Created date of the user, the date on which the user was registered in the Authorization Server.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Last modified date of the registered user meta data.
        /// </summary>
        /// <value>
        /// The modified date.
        /// </value>
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Admin can specify to force a password change when a user logins.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [force password change]; otherwise, <c>false</c>.
        /// </value>
        public bool ForcePasswordChange { get; set; }

        /// <summary>
        /// In an instance of a bad password change request, an admin can specify to lock
        /// the account until the given duration. 
        /// </summary>
        /// <value>
        /// The lockout end.
        /// </value>
        public DateTimeOffset? LockoutEnd { get; set; }

        /// <summary>
        /// Flag to show if the user account is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if active; otherwise, <c>false</c>.
        /// </value>
        public bool Active { get; set; }

        /// <summary>
        /// Claims of the user. This contains detailed instance of claims of the user that is 
        /// logged in.
        /// </summary>
        /// <value>
        /// The claims.
        /// </value>
        public IEnumerable<GetUserClaimModel> Claims { get; set; }

        /// <summary>
        /// This contains the information about the user registered external providers.
        /// </summary>
        /// <value>
        /// The logins.
        /// </value>
        public IEnumerable<GetUserProviderModel> Logins { get; set; }

        /// <summary>
        /// This is a required field to determine if the user is an external provided user,
        /// or a internal user. If the user has an external login then the user administration client
        /// adding the identity provider will change the UI paradigms.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is external; otherwise, <c>false</c>.
        /// </value>
        public bool IsExternal => Logins?.Any() == true;
    }
}
