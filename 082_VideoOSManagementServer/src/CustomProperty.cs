/*
 * Carries a named value for an object id and reaches the custom property component for it. Each
 * static method creates that component from the request context, makes one call, and disposes it
 * when the using block ends, so no component outlives a call.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A named value stored for an object (a view group, a monitor, a server group ...); on the
    /// wire the CustomPropertyInfo contract that the management client reads.
    /// </summary>
    [DataContract(Name = "CustomPropertyInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public sealed class CustomProperty
    {
        /// <summary>
        /// No DataMember here gives a Name, so each property's own name is its serialized name, and
        /// renaming a property changes the contract.
        /// </summary>
        [DataMember]
        public string ObjectId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        internal static CustomProperty[] GetCustomProperties(IGeminiRequestContext requestContext, string objectId)
        {
            // Returns exactly what GetCustomPropertiesNoSecurity returns for the same id.
            return GetCustomPropertiesNoSecurity(requestContext, objectId);
        }

        internal static CustomProperty[] GetCustomPropertiesNoSecurity(IGeminiRequestContext requestContext, string objectId)
        {
            using (ICustomPropertyComponent component = requestContext.CreateCustomPropertyComponent())
            {
                return component.GetCustomProperties(objectId);
            }
        }

        internal static CustomProperty[] GetCustomPropertiesByNameNoSecurity(IGeminiRequestContext requestContext, string name)
        {
            using (ICustomPropertyComponent component = requestContext.CreateCustomPropertyComponent())
            {
                return component.GetCustomPropertiesByName(name);
            }
        }

        /// <summary>
        /// Resolving the server group hierarchy is left entirely to the component.
        /// </summary>
        internal static CustomProperty[] GetCustomPropertiesByServerGroupHierarchyNoSecurity(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (ICustomPropertyComponent component = requestContext.CreateCustomPropertyComponent())
            {
                return component.GetCustomPropertiesByServerGroupHierarchy(serverGroupId);
            }
        }

        internal static void UpdateCustomProperties(IGeminiRequestContext requestContext, string objectId, CustomProperty[] customProperties)
        {
            using (ICustomPropertyComponent component = requestContext.CreateCustomPropertyComponent())
            {
                component.UpdateCustomProperties(objectId, customProperties);
            }
        }

        internal static void DeleteCustomProperty(IGeminiRequestContext requestContext, string objectId, string name)
        {
            using (ICustomPropertyComponent component = requestContext.CreateCustomPropertyComponent())
            {
                // Passes the single name to the component's DeleteCustomProperties.
                component.DeleteCustomProperties(objectId, name);
            }
        }
    }
}
