namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling custom properties.
    /// </summary>
    public interface ICustomPropertyComponent : System.IDisposable
    {
        /// <summary>
        /// Get custom properties by server group hierarchy.
        /// </summary>
        /// <param name="serverGroupId">The server group id.</param>
        /// <returns>Array of custom properties.</returns>
        CustomProperty[] GetCustomPropertiesByServerGroupHierarchy(string serverGroupId);

        /// <summary>
        /// Get custom properties for object.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>Array of custom properties.</returns>
        CustomProperty[] GetCustomProperties(string objectId);

        /// <summary>
        /// Get custom properties by name.
        /// </summary>
        /// <param name="name">The custom property name.</param>
        /// <returns>Array of custom properties.</returns>
        CustomProperty[] GetCustomPropertiesByName(string name);

        /// <summary>
        /// Get custom property for object.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="name">The custom property name.</param>
        /// <returns>The custom property.</returns>
        CustomProperty GetCustomProperty(string objectId, string name);

        /// <summary>
        /// Update custom properties for object.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="customPropertyArray">The custom properties to update.</param>
        void UpdateCustomProperties(string objectId, CustomProperty[] customPropertyArray);

        /// <summary>
        /// Delete custom properties for object.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="name">The custom property name.</param>
        void DeleteCustomProperties(string objectId, string name);
    }
}
