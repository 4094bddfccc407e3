namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles an individual system setting.
    /// </summary>
    internal interface ISystemSettingManager
    {
        /// <summary>
        /// Converts a client value to a saved database value.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value);

        /// <summary>
        /// Converts a client value so it can be used internally by the server.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value);

        /// <summary>
        /// Converts the saved database value to a client value.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        string ConvertToClientValue(IGeminiRequestContext requestContext, string value);

        /// <summary>
        /// Checks if the requesting contract has permission to get this value.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        void CheckGetPermission(IGeminiRequestContext requestContext);

        /// <summary>
        /// Checks whether the currently requesting user has permission to set this value.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        void CheckSetPermission(IGeminiRequestContext requestContext);
    }
}
