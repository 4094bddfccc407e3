/*
 * Manages login-provider records held by an identity provider (IDP) service rather than in the
 * local database. Every operation goes through CallIdp from IdpComponentBase and passes it two
 * lambdas: one performs the client call with a token, the other translates an IdpException into a
 * management-server exception. Results arrive as IDP get-models, and ConvertToLoginProviderData
 * flattens them into LoginProviderData, the property bag at the end of the file. Each operation
 * has its own exception translator, so the same IDP error key can map to different VMO exceptions
 * on create and on update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server.DataComponents.Idp;
using VideoOS.Management.Server.Properties;
namespace VideoOS.Management.Server
{
    internal class LoginProviderIdpComponent : IdpComponentBase, ILoginProviderIdpComponent
    {
        public LoginProviderIdpComponent(IdpClientService idpClientService, ITokenCacheService tokenCacheService) : base(idpClientService, tokenCacheService)
        {
        }

        /// <summary>
        /// Builds a create model from the arguments, including the id chosen by the caller; scopes
        /// must be non-null because ToArray enumerates it at once.
        /// </summary>
        public LoginProviderData CreateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool promptForLogin, bool enabled)
        {
            var model = new LoginProviderCreateModel
            {
                Id = id,
                DisplayName = name,
                ClientId = clientId,
                ClientSecret = clientSecret,
                ClientSecretType = clientSecretType,
                Authority = authority,
                CallbackPath = callbackPath,
                Enabled = enabled,
                PromptForLogin = promptForLogin,
                Scopes = scopes.ToArray(),
                UserNameClaimType = userNameClaimType
            };

            // The create result is converted straight away, so the caller gets the provider as the
            // IDP stored it rather than the arguments it passed in.
            var result = ConvertToLoginProviderData(CallIdp(
                (client, token) => client.CreateLoginProvider(token, model),
                (IdpException) => HandleCreateException(IdpException)));

            return result;
        }

        public LoginProviderData[] QueryLoginProviders()
        {
            // If CallIdp returns null, the null-conditional chain falls through to an empty array,
            // so callers get an array rather than null.
            var result = CallIdp(
                (client, token) => client.GetLoginProviders(token),
                IdpException => HandleGetException(IdpException))
                ?.Select(m => ConvertToLoginProviderData(m))?.ToArray()
                    ?? Array.Empty<LoginProviderData>();

            return result;
        }

        public LoginProviderData QueryLoginProviderById(Guid id)
        {
            var result = ConvertToLoginProviderData(CallIdp(
                 (client, token) => client.GetLoginProvider(token, id),
                 IdpException => HandleGetException(IdpException)));

            return result;
        }

        /// <summary>
        /// Fetches every provider and filters locally by ids. The result follows the IDP's order,
        /// and each provider appears once however many times its id occurs in ids.
        /// </summary>
        public LoginProviderData[] QueryLoginProvidersByIds(IEnumerable<Guid> ids)
        {
            var result = CallIdp(
                (client, token) => client.GetLoginProviders(token),
                IdpException => HandleGetException(IdpException))
                ?.Where(m => ids.Contains(m.Id))
                ?.Select(m => ConvertToLoginProviderData(m))?.ToArray()
                    ?? Array.Empty<LoginProviderData>();

            return result;
        }

        public LoginProviderData UpdateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool? promptForLogin, bool? enabled)
        {
            // The update model has no Id; the id travels in the UpdateLoginProvider call instead.
            // The nullable promptForLogin and enabled values are passed through as given.
            var updateModel = new LoginProviderUpdateModel
            {

                DisplayName = name,
                ClientId = clientId,
                ClientSecret = clientSecret,
                ClientSecretType = clientSecretType,
                Authority = authority,
                CallbackPath = callbackPath,
                Enabled = enabled,
                PromptForLogin = promptForLogin,
                Scopes = scopes.ToArray(),
                UserNameClaimType = userNameClaimType
            };
            var result = ConvertToLoginProviderData(CallIdp(
                (client, token) => client.UpdateLoginProvider(token, id, updateModel),
                ex => HandleUpdateException(ex)));

            return result;
        }

        public void DeleteLoginProvider(Guid id)
        {
            CallIdp(
                (client, token) => client.DeleteLoginProvider(token, id),
                ex => HandleDeleteException(ex));
        }

        /// <summary>
        /// Empty: nothing in this class is released here.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Copies an IDP get-model into LoginProviderData. The Guid Id becomes its hyphenated
        /// string form, and Scopes is copied into a new list-backed Collection, so later edits to
        /// the result do not touch the source model.
        /// </summary>
        private static LoginProviderData ConvertToLoginProviderData(LoginProviderGetModel loginProviderGetModel)
        {
            return new LoginProviderData
            {
                Id = loginProviderGetModel.Id.ToString(),
                Name = loginProviderGetModel.DisplayName,
                ClientId = loginProviderGetModel.ClientId,
                ClientSecret = loginProviderGetModel.ClientSecret,
                ClientSecretType = loginProviderGetModel.ClientSecretType,
                Authority = loginProviderGetModel.Authority,
                CallbackPath = loginProviderGetModel.CallbackPath,
                Enabled = loginProviderGetModel.Enabled,
                PromptForLogin = loginProviderGetModel.PromptForLogin,
                Scopes = new System.Collections.ObjectModel.Collection<string>(loginProviderGetModel.Scopes.ToList()),
                UserNameClaimType = loginProviderGetModel.UserNameClaimType
            };
        }

        /// <summary>
        /// Used by both the list reads and the single read. NotFoundException becomes the VMO60357
        /// not-found exception; any other error is wrapped, together with the original, in a
        /// GenericIdpException that carries the VMO68000 resource message.
        /// </summary>
        private static Exception HandleGetException(Exception ex)
        {
            if (ex is NotFoundException)
            {
                return VmoExceptionFactory.VMO60357_ObjectNotFoundException();
            }
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        private static Exception HandleCreateException(IdpException ex)
        {
            if (ex is InvalidArgumentsException)
            {
                var invalidArgumentsException = ex as InvalidArgumentsException;
                // The first reported argument becomes the ArgumentException parameter name, and
                // the message is the VMO62001 resource.
                return new ArgumentException(VmoResources.VMO62001, invalidArgumentsException.Arguments.First());
            }


            if (ex is DefaultErrorException)
            {
                // Only the first error key is inspected. If Keys is null or empty, keys is null
                // and falls through to the generic wrapper.
                string keys = (ex as DefaultErrorException).Errors.Keys?.FirstOrDefault();

                // For example, Errors holding only DuplicateAuthority yields VMO60361.
                // InvalidScopes and unknown keys both end in a GenericIdpException with VMO68000.
                switch (keys)
                {
                    case "ThereCanBeOnlyOne":
                        return VmoExceptionFactory.VMO60358_VmoServerServiceException();
                    case "DuplicateLoginProvider":
                        return VmoExceptionFactory.VMO60359_VmoServerServiceException();
                    case "DuplicateDisplayName":
                        return VmoExceptionFactory.VMO60360_VmoServerServiceException();
                    case "DuplicateAuthority":
                        return VmoExceptionFactory.VMO60361_VmoServerServiceException();
                    case "InvalidScopes":
                        return new GenericIdpException(VmoResources.VMO68000, ex);
                    default:
                        break;
                }

            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// Same shape as HandleCreateException, but NotFoundException is checked first and the
        /// duplicate keys map to update-specific codes, VMO60363 and VMO60364. ThereCanBeOnlyOne
        /// and DuplicateLoginProvider have no case here and fall through to the generic wrapper.
        /// </summary>
        private static Exception HandleUpdateException(IdpException ex)
        {
            if (ex is NotFoundException)
            {
                return VmoExceptionFactory.VMO60362_ObjectNotFoundException();
            }

            if (ex is InvalidArgumentsException)
            {
                var invalidArgumentsException = ex as InvalidArgumentsException;
                return new ArgumentException(VmoResources.VMO62001, invalidArgumentsException.Arguments.First());
            }


            if (ex is DefaultErrorException)
            {
                string keys = (ex as DefaultErrorException).Errors.Keys?.FirstOrDefault();

                switch (keys)
                {
                    case "DuplicateDisplayName":
                        return VmoExceptionFactory.VMO60363_VmoServerServiceException();
                    case "DuplicateAuthority":
                        return VmoExceptionFactory.VMO60364_VmoServerServiceException();
                    case "InvalidScopes":
                        return new GenericIdpException(VmoResources.VMO68000, ex);
                    default:
                        break;
                }

            }

            return new GenericIdpException(VmoResources.VMO68000, ex);
        }

        /// <summary>
        /// Only NotFoundException gets its own exception, VMO60365; every other IDP error is
        /// wrapped generically.
        /// </summary>
        private static Exception HandleDeleteException(IdpException ex)
        {
            if (ex is NotFoundException)
            {
                return VmoExceptionFactory.VMO60365_ObjectNotFoundException();
            }
            return new GenericIdpException(VmoResources.VMO68000, ex);
        }
    }

    /// <summary>
    /// Flat transport shape for a login provider, with Id as a string. PromptForLogin and Enabled
    /// are nullable and are filled from the IDP model's values.
    /// </summary>
    internal class LoginProviderData
    {
       
        public string Id { get; set; }
       
        public string Name { get; set; }
       
        public string ClientId { get; set; }
       
        public string ClientSecret { get; set; }
       
        public string ClientSecretType { get; set; }
       
        public string CallbackPath { get; set; }
       
        public string Authority { get; set; }
        
        public System.Collections.ObjectModel.Collection<string> Scopes { get; set; }
       
        public string UserNameClaimType { get; set; }
       
        public bool? PromptForLogin { get; set; }
        
        public bool? Enabled { get; set; }
    }
}
