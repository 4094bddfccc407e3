namespace VideoOS.Management.Server.ConfigurationApi
{
    using VideoOS.ConfigurationAPI;

    /// <summary>
    /// The configuration api interface.
    /// </summary>
    internal interface IConfigurationApiSupport
    {
        /// <summary>
        /// The set item.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The <see cref="ValidateResult"/>.
        /// </returns>
        ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        /// <summary>
        /// The validate item.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The <see cref="ValidateResult"/>.
        /// </returns>
        ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        /// <summary>
        /// The invoke method.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <param name="methodId">
        /// The method id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId);
    }
}
