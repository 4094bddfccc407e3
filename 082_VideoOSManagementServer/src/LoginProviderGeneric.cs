/*
 * Adapts login provider definitions to the generic object interface, so callers can query, create,
 * update and delete them as GenericObject2 instances of entity "LoginProvider". Each interface
 * method hands off to the matching LoginProvider operation, which performs the permission checks
 * and validation. This class itself only converts between property arrays and LoginProviderData.
 * Incoming properties are copied only when present. Outgoing objects carry only whether a client
 * secret is set, never the secret itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// GenericObject, provide generic support for LoginProvider.
    /// </summary>
    [EntityName("LoginProvider")]
    internal class LoginProviderGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query a single LoginProvider with additional controls.
        /// <para>This method will be called when loading a single object; for example, when using Environment.GetConfigurationItem("LoginProvider", objectId).</para>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="id"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null result from QueryById comes back as null, because ConvertToGenericObject2
            // maps null to null.
            return ConvertToGenericObject2(LoginProvider.QueryById(requestContext, id));
        }

        /// <summary>
        /// Query multiple LoginProviders.
        /// <para>This method will be called when loading multiple objects by id; for example, when using Environment.GetConfigurationItems("LoginProvider", ids).</para>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="ids"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // A null result array becomes an empty array rather than null.
            return ConvertToGenericObject2s(LoginProvider.QuerysByIds(requestContext, ids));
        }

        /// <summary>
        /// Query ids of all available LoginProviders object-instances.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="parentEntityName"></param>
        /// <param name="parentId"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Ids are listed only under the ManagementServer parent. Any other parent name,
            // including null, gets null rather than an empty array.
            if (parentEntityName == "ManagementServer")
                return LoginProvider.QueryIds(requestContext);

            return null;
        }

        /// <summary>
        /// Create LoginProvider with customer values.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties are parsed into LoginProviderData first; those not present are left as
            // the new object had them.
            var createObject = ConvertToLoginProvider(properties);
            // PromptForLogin and Enabled are unwrapped with .Value. If either is still null after
            // parsing, this throws InvalidOperationException before LoginProvider.Create runs.
            var item = LoginProvider.Create(requestContext, createObject.Id, createObject.Name, createObject.ClientId, createObject.ClientSecret, createObject.ClientSecretType, createObject.CallbackPath, createObject.Authority, createObject.Scopes, createObject.UserNameClaimType, createObject.PromptForLogin.Value, createObject.Enabled.Value);

            return ConvertToGenericObject2(item);
        }

        /// <summary>
        /// Update LoginProvider with new values.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="genericObject"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            var updateObject = ConvertToLoginProvider(genericObject);
            // Unlike create, the nullable PromptForLogin and Enabled are passed through unchanged,
            // so an update may omit them. Every other field reaches LoginProvider.Update as
            // ConvertToLoginProvider left it.
            var item = LoginProvider.Update(requestContext, updateObject.Id, updateObject.Name, updateObject.ClientId, updateObject.ClientSecret, updateObject.ClientSecretType, updateObject.CallbackPath, updateObject.Authority, updateObject.Scopes, updateObject.UserNameClaimType, updateObject.PromptForLogin, updateObject.Enabled);

            return ConvertToGenericObject2(item);
        }

        /// <summary>
        /// Delete LoginProvider.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="clientVersion"></param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Reference checks and the not-found error for deletion come from
            // LoginProvider.Delete.
            LoginProvider.Delete(requestContext, id);
        }

        private static GenericObject2 ConvertToGenericObject2(LoginProviderData loginProvider)
        {
            if (loginProvider is null)
                return null;

            var properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.Id), loginProvider.Id));
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.Name), loginProvider.Name));
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.ClientId), loginProvider.ClientId));
            // The secret property is present but always null, typed as string. Callers learn only
            // from ClientSecretHasValue whether a secret is stored: "abc" gives true, while null
            // or "" gives false.
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.ClientSecret), (string)null)); // Don't expose the value on first read
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.ClientSecretType), loginProvider.ClientSecretType));
            properties.Add(new ObjectProperty2("ClientSecretHasValue", !string.IsNullOrEmpty(loginProvider.ClientSecret))); // Don't expose the value on first read
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.CallbackPath), loginProvider.CallbackPath));
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.Authority), loginProvider.Authority));
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.UserNameClaimType), loginProvider.UserNameClaimType));
            // Scopes become nested properties keyed by index, e.g. ["openid","email"] yields
            // ("0","openid") and ("1","email"). ConvertToLoginProvider reads them back through
            // GetNestedProperties, taking only the values in order.
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.Scopes), loginProvider.Scopes.Select((s, i) => new ObjectProperty2(i.ToString(CultureInfo.InvariantCulture), s)).ToArray()));
            // PromptForLogin and Enabled are unwrapped with .Value, so data with either one null
            // throws here.
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.PromptForLogin), loginProvider.PromptForLogin.Value));
            properties.Add(new ObjectProperty2(nameof(LoginProviderData.Enabled), loginProvider.Enabled.Value));
            // The object id is the provider's Id as stored, paired with the entity name
            // "LoginProvider".
            return new GenericObject2(loginProvider.Id, "LoginProvider", properties.ToArray());
        }

        private static GenericObject2[] ConvertToGenericObject2s(IEnumerable<LoginProviderData> loginProviders)
        {
            if (loginProviders != null)
            {
                return loginProviders.Select(p => ConvertToGenericObject2(p)).ToArray();
            }

            return Array.Empty<GenericObject2>();
        }

        private static LoginProviderData ConvertToLoginProvider(GenericObject2 genericObject)
        {
            return ConvertToLoginProvider(genericObject.Properties);
        }

        private static LoginProviderData ConvertToLoginProvider(ObjectProperty2[] properties)
        {
            var data = new LoginProviderData();
            // Each Contains check keeps a missing property apart from one sent with a null value,
            // so only properties that are present are copied.
            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.Id)))
            {
                data.Id = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.Id));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.Name)))
            {
                data.Name = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.Name));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.ClientId)))
            {
                data.ClientId = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.ClientId));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.ClientSecret)))
            {
                data.ClientSecret = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.ClientSecret));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.ClientSecretType)))
            {
                data.ClientSecretType = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.ClientSecretType));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.CallbackPath)))
            {
                data.CallbackPath = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.CallbackPath));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.Authority)))
            {
                data.Authority = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.Authority));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.UserNameClaimType)))
            {
                data.UserNameClaimType = GenericObjectHelper2.GetProperty<string>(properties, nameof(LoginProviderData.UserNameClaimType));
            }

            // Scopes are replaced only when the nested property list is non-null. Nested values
            // that aren't strings become null entries in the collection.
            var scopeObjects = GenericObjectHelper2.GetNestedProperties(properties, nameof(LoginProviderData.Scopes));
            if (scopeObjects != null)
            {
                data.Scopes = new System.Collections.ObjectModel.Collection<string>(scopeObjects.Select(p => p.Value as string).ToList());
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.PromptForLogin)))
            {
                // PromptForLogin and Enabled are read as bool and stored in the nullable fields,
                // so they can stay unset only when the property is absent.
                data.PromptForLogin = GenericObjectHelper2.GetProperty<bool>(properties, nameof(LoginProviderData.PromptForLogin));
            }

            if (GenericObjectHelper2.Contains(properties, nameof(LoginProviderData.Enabled)))
            {
                data.Enabled = GenericObjectHelper2.GetProperty<bool>(properties, nameof(LoginProviderData.Enabled));
            }

            return data;
        }
    }
}
