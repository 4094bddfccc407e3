/*
 * Removes every registration number from the LPR match list named by the path id, in one client
 * call.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

// ReSharper disable SuggestBaseTypeForParameter

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods
{
    [ExcludeFromCodeCoverage] // due to static
    internal class DeleteAllRegistrationNumbers : IMethod
    {
        private readonly ILPRMatchListClient _client;

        public DeleteAllRegistrationNumbers(ILPRMatchListClient client)
        {
            client.NullCheck();
            _client = client;
        }
        public string Id => "MethodIdDeleteAllRegistrationNumbers";

        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // There is no description round trip here: each Invoke builds the InvokeInfo itself
            // and runs the deletion at once, whatever item type was sent.
            return InvokeMethod(MethodTypesHelper.CreateInvokeInfo(Id, ConfigurationApiResources.MethodDeleteAllRegistrationNumbers, item), path);
        }

        private ConfigurationItem InvokeMethod(ConfigurationItem item, ConfigurationItemPath path)
        {
            // The path id must parse as a GUID, or the Guid constructor throws before the client
            // is called; the result is returned without properties or children.
            _client.DeleteAllLicensePlates(new System.Guid(path.Id));
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }
    }
}
