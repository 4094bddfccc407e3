/*
 * Declares the user and login calls a component must offer on top of IIdpComponent. These cover
 * creating, updating and reading VMS users by id, by name, by a set of ids or all at once, each
 * returning BasicUser, plus reading and creating a login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Authentication;
using VideoOS.Management.Server.DataComponents;
using VideoOS.Management.Server.DataComponents.Idp;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.VmoClient;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contract for local user and login operations against the identity-provider administration
    /// service.
    /// </summary>
    internal interface IUserIdpComponent : IIdpComponent
    {
        BasicUser CreateVmsUser(CreateUserModel model);
        BasicUser UpdateBasicUser(string id, UpdateUserModel model);
        BasicUser GetVmsUserById(string id);
        BasicUser[] GetAllVmsUsers();
        BasicUser GetVmsUserByName(string name);
        /// <summary>
        /// Accepts any collection of ids and returns a single array; GetVmsUsersModifiedAfter
        /// selects users by a DateTime instead.
        /// </summary>
        BasicUser[] GetVmsUserCollection(ICollection<string> ids);
        BasicUser[] GetVmsUsersModifiedAfter(DateTime afterDateTime);
        /// <summary>
        /// A login is looked up by the pair of provider and key, not by a single id.
        /// </summary>
        GetLoginModel GetLogin(string provider, string key);
        GetLoginModel CreateLogin(CreateLoginModel model);
    }
}
