/*
 * Maps the "DetectedDeviceCredentials" generic entity onto DetectedDeviceCredential for query,
 * listing, create, update and delete. Passwords are encrypted on the way in and decrypted on the
 * way out with HardwarePasswordEncryption, keyed by the 16 bytes of the credential's Guid Id. As a
 * result, clients exchange plain text while the service layer and database see only cipher text.
 * Create and update convert the incoming properties first, call the service layer, and then
 * convert the returned object back for the reply.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using VideoOS.Management.Common;

    [EntityName("DetectedDeviceCredentials")]
    internal class DetectedDeviceCredentialGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad)
        {
            // SingleOrDefault turns an empty result into null, which converts to a null reply. It
            // throws if the query returns more than one row for the id.
            return ConvertToDetectedDeviceCredentialGenericObject2(DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, new[] { id }).SingleOrDefault());
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad)
        {
            return ConvertToDetectedDeviceCredentialGenericObject2(DetectedDeviceCredential.QueryDetectedDeviceCredentialByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName,
                                                 string parentEntityName, string parentId, string[] propertiesToLoad)
        {
            // Credentials are listed only as children of AutoDetectConfiguration. parentId is not
            // consulted, so every stored credential id is returned; any other parent or entity
            // name gets null.
            if (parentEntityName == "AutoDetectConfiguration" && entityName == "DetectedDeviceCredentials")
            {
                return DetectedDeviceCredential.QueryDetectedCredentialIds(requestContext);
            }

            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            DetectedDeviceCredential config = ConvertToDetectedDeviceCredential(properties);
            // The password in config is already encrypted by the conversion. The returned object
            // is decrypted again by ConvertToDetectedDeviceCredentialGenericObject2, so the reply
            // echoes the plain text that was sent.
            config = DetectedDeviceCredential.CreateDetectedDeviceCredential(requestContext, config.Id, config.UserName, config.Password);
            return ConvertToDetectedDeviceCredentialGenericObject2(config);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties)
        {
            DetectedDeviceCredential config = ConvertToDetectedDeviceCredential(genericObject.Properties);
            config = DetectedDeviceCredential.UpdateDetectedDeviceCredential(requestContext, config.Id, config.UserName, config.Password);
            return ConvertToDetectedDeviceCredentialGenericObject2(config);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id)
        {
            DetectedDeviceCredential.DeleteDetectedDeviceCredential(requestContext, id);
        }

        private static GenericObject2[] ConvertToDetectedDeviceCredentialGenericObject2(DetectedDeviceCredential[] config)
        {
            List<GenericObject2> go = new List<GenericObject2>();
            foreach (DetectedDeviceCredential c in config)
            {
                go.Add(ConvertToDetectedDeviceCredentialGenericObject2(c));
            }

            return go.ToArray();
        }

        private static GenericObject2 ConvertToDetectedDeviceCredentialGenericObject2(DetectedDeviceCredential config)
        {
            if (config == null)
            {
                return null;
            }

            List<ObjectProperty2> plist = new List<ObjectProperty2>();
            plist.Add(new ObjectProperty2("Id", config.Id));            
            // Guid.ToByteArray gives 16 bytes, which serve as the key for this record only. Id
            // must therefore be a valid Guid string, or the Guid constructor throws.
            var key = new Guid(config.Id).ToByteArray();
            plist.Add(new ObjectProperty2("Password", VideoOS.Common.Integration.HardwarePasswordEncryption.DecryptStringData(config.Password, key)));
            plist.Add(new ObjectProperty2("UserName", config.UserName));
            return new GenericObject2(config.Id.ToString(CultureInfo.InvariantCulture), "DetectedDeviceCredentials", plist.ToArray());
        }

        private static DetectedDeviceCredential ConvertToDetectedDeviceCredential(ObjectProperty2[] properties)
        {
            DetectedDeviceCredential config = new DetectedDeviceCredential();
            if (properties.Contains("Id"))
            {
                config.Id = properties.GetProperty<string>("Id");
            }

            if (properties.Contains("UserName"))
            {
                config.UserName = properties.GetProperty<string>("UserName");
                
            }

            if (properties.Contains("Password"))
            {
                string pwd = properties.GetProperty<string>("Password");
                // This relies on Id having been read above. A request that carries Password
                // without a Guid-formatted Id fails in the Guid constructor. Because the key comes
                // from Id, the same password encrypts differently for different records.
                var key = new Guid(config.Id).ToByteArray();
                config.Password = VideoOS.Common.Integration.HardwarePasswordEncryption.EncryptStringData(pwd, key);
            }

            return config;
        }
    }
}
