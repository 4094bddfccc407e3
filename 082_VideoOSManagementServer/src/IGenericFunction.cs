namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to generic function.
    /// </summary>
    internal interface IGenericFunction
    {
        /// <summary>
        /// Call the named function. 
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="functionName">Name of the function to call.</param>
        /// <param name="parameters">Parameters of the function. The number and type of parameters is defined by the function</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>methods return value. Values returned is defined by the function.</returns>
        GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion);
    }
}
