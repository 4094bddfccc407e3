using VideoOS.ConfigurationAPI;
using VideoOS.Platform.JsonHandling;

namespace VideoOS.Management.Server.RestApi
{
    interface IConfigurationItemSerializer
    {
        /// <summary>
        /// SerializeParameters takes no arguments and returns a string.
        /// </summary>
        string SerializeParameters();

        /// <summary>
        /// Serializes the invoke method result, using filters to decide what to serialize. This can be very
        /// tedious and really dumb, but the MethodInvokeInfo class uses weird .NET object serialization that will
        /// not work without us constructing and serializing manually.
        /// </summary>
        /// <param name="restApiRequestParameters">Filter class</param>
        /// <param name="methodId">The method id, used mostly to determine if we write a Definition</param>
        /// <param name="includeError">If we should include the OccuredError part of the MethodInvokeInfo</param>
        /// <param name="includeProgress">If we should include the ProgressInfo part of the MethodInvokeInfo</param>
        /// <param name="badRequest">set if this fails due to an issue with the method info setup</param>
        /// <returns>serialized string</returns>
        string SerializeInvokeResultWithFilter(IRestApiRequestParameters restApiRequestParameters,
            string methodId, bool includeError, bool includeProgress, out bool badRequest);
        
        /// <summary>
        /// Errors are written into the JsonBuilder that is passed in.
        /// </summary>
        bool SerializeInvokeResultErrors(JsonBuilder jsonBuilder);

        string TaskListInJson();

        string Resources(IRestApiRequestContext context, ConfigurationItem[] items);

        string Definitions(IRestApiRequestContext context, string methodId);
        /// <summary>
        /// The request parameters control what gets serialized.
        /// </summary>
        string Serialize(IRestApiRequestParameters restApiRequestParameters);
    }
}
