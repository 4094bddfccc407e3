/*
 * Exposes the user and external-login operations of an identity provider (IDP) service to the
 * management server. Each method hands CallIdp, from IdpComponentBase, a client call and an
 * exception translator. User results are mapped from GetUserModel to BasicUser through
 * BasicUser.Map, while the login calls return the IDP models unchanged. The translators turn
 * specific IDP exceptions, such as not-found, already-exists and password-rule failures, into
 * BasicUser exceptions. Every other error is wrapped in a GenericIdpException with the VMO68000
 * resource message.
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
    internal class UserIdpComponent : IdpComponentBase, IUserIdpComponent
    {
        public UserIdpComponent(IdpClientService idpClientService, ITokenCacheService tokenCacheService) : base(idpClientService, tokenCacheService)
        {

        }

        /// <summary>
        /// The exception translator also captures the model, so a duplicate-user error can report
        /// the requested UserName.
        /// </summary>
        public BasicUser CreateVmsUser(CreateUserModel model)
        {
            var result = BasicUser.Map(
                 CallIdp(
                     (client, token) => client.CreateUser(token, model),
                     (IdpException) =>  HandleCreateException(IdpException, model)
                     ));

            return result;
        }

        public BasicUser UpdateBasicUser(string id, UpdateUserModel model)
        {
            var result = (
                 CallIdp(
                     (client, token) => client.UpdateUser(token, id, model),
                     ex => HandleUpdateException(ex)
                     ));

            return BasicUser.Map(result);
        }

        public BasicUser GetVmsUserById(string id)
        {
            var result = (CallIdp(
                      (client, token) => client.GetUser(token, id),
                      ex => HandleGetByIdException(ex)
                      ));

            return BasicUser.Map(result);
        }


        /// <summary>
        /// Each returned GetUserModel is mapped in the IDP's order, so the array length equals the
        /// number of users returned.
        /// </summary>
        public BasicUser[] GetAllVmsUsers()
        {
            var result = CallIdp(
                      (client, token) => client.GetUsers(token),
                      ex => HandleGetAllException(ex))
                      .Select((GetUserModel um) => BasicUser.Map(um))
                      .ToArray();

            return result;
        }

        /// <summary>
        /// Unlike the by-id read, this method detects absence after mapping: a null result from
        /// BasicUser.Map raises BasicUserNotExistException. IDP errors here go through the generic
        /// list translator.
        /// </summary>
        public BasicUser GetVmsUserByName(string name)
        {
            var result = BasicUser.Map(
                      CallIdp(
                      (client, token) => client.GetUserByName(token, name),
                      ex => HandleGetAllException(ex)));

            if (result == null)
            {
                throw new BasicUserNotExistException();
            }

            return result;
        }

        /// <summary>
        /// The ids are passed to the IDP as given; no filtering or de-duplication happens here.
        /// </summary>
        public BasicUser[] GetVmsUserCollection(ICollection<string> ids)
        {
            var result = CallIdp(
                      (client, token) => client.GetUserCollection(token, ids),
                      ex => HandleGetAllException(ex))
                      .Select((GetUserModel um) => BasicUser.Map(um))
                      .ToArray();

            return result;
        }

        /// <summary>
        /// The cutoff is passed to the IDP unchanged; which users count as modified after it is
        /// decided by the IDP call, not by this method.
        /// </summary>
        public BasicUser[] GetVmsUsersModifiedAfter(DateTime afterDateTime)
        {
            var result = CallIdp(
                      (client, token) => client.GetUsersAfterModifiedDate(token, afterDateTime),
                      ex => HandleGetBySearchException(ex))
                      .Select((um) => BasicUser.Map(um))
                      .ToArray();

            return result;
        }

        /// <summary>
        /// Returns the IDP login model directly, without mapping, looked up by provider name and
        /// key.
        /// </summary>
        public GetLoginModel GetLogin(string provider, string key)
        {
            return CallIdp(
                         (client, token) => client.GetLogin(token, provider, key),
                         ex => HandleGetByLoginException(ex));
        }

        /// <summary>
        /// Creation errors of every kind are wrapped generically; this method has no special cases.
        /// </summary>
        public GetLoginModel CreateLogin(CreateLoginModel model)
        {
            return CallIdp(
                (client, token) => client.CreateLogin(token, model), ex => HandleCreateLoginException(ex)
                    );
        }

        #region IDisposable
        public void Dispose()
        {
        }
        #endregion

        private static Exception HandleCreateLoginException(IdpException ex)
        {
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        private static Exception HandleGetAllException(IdpException ex)
        {
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        private static Exception HandleGetBySearchException(IdpException ex)
        {
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// NotFoundException becomes BasicUserNotExistException, the same type GetVmsUserByName
        /// throws, so both lookups report a missing user the same way.
        /// </summary>
        private Exception HandleGetByIdException(Exception ex)
        {

            if (ex is NotFoundException)
                return new BasicUserNotExistException();

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        private static Exception HandleGetByLoginException(IdpException ex)
        {
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// AlreadyExistsException becomes a BasicUserCreationException that names the requested
        /// user, and a password rejected for complexity becomes a BasicUserPasswordException.
        /// </summary>
        private static Exception HandleCreateException(IdpException ex, CreateUserModel model)
        {
            if (ex is AlreadyExistsException)
            {
                return new BasicUserCreationException(model.UserName);
            }

            if (ex is PasswordNotComplexEnoughException)
            {
                return new BasicUserPasswordException();
            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// Update failures are split three ways. A missing user gives BasicUserUpdateException
        /// rather than BasicUserNotExistException, while a password that is too simple and a
        /// password reused from before each get their own exception.
        /// </summary>
        private static Exception HandleUpdateException(IdpException ex)
        {
            if (ex is NotFoundException)
                return new BasicUserUpdateException();

            if (ex is PasswordNotComplexEnoughException)
            {
                return new BasicUserPasswordException();
            }

            if (ex is PasswordSameAsOldException)
            {
                return new BasicUserPasswordSameAsOldException();
            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }
    }
}
