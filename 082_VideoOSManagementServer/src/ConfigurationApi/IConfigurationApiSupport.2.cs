namespace VideoOS.Management.Server.ConfigurationApi
{
    // Assemblies are scanned for types having this interface
    internal interface IConfigurationApiSupport
    {
        // Note that the ValidationResult must always be returned for this particular way of
        // updating configuration data
        ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        /// <summary>
        /// Checks an item without storing it; the result says whether a later SetItem call would
        /// pass validation.
        /// </summary>
        ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        /// <summary>
        /// Returns the items directly under the given path, or an empty array when it has no
        /// children.
        /// </summary>
        ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        /// <summary>
        /// Returns the single item addressed by path, built from the current stored state.
        /// </summary>
        ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        // path is the path of the item where the method belongs (i.e not the path of the method)
        ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method);
    }
}
