/*
 * Exposes LPR match lists and their registration numbers through the configuration API by
 * forwarding every IConfigurationApiSupport call to one ConfigurationApiService. The constructor
 * builds that service once from a single LPR match list client, shared converters and validators,
 * builders for match list and license plate items, and two method providers. One provider adds and
 * removes match lists, and the other queries, edits and deletes registration numbers. Each entry
 * point first runs DRARIVELFactory.CheckAndInitialize on the request context and only then
 * delegates, so no service call starts before that step.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.Configuration;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods;
using VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.LprMatchList;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both entity names sit on this one class, so match list and match list folder requests are
    /// served by the same instance methods.
    /// </summary>
    [EntityName("ConfigAPILprMatchList")]
    [EntityName("ConfigAPILprMatchListFolder")]
    internal class LprMatchListConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Set once in the constructor and never replaced. All five public methods return whatever
        /// this service returns.
        /// </summary>
        private readonly IConfigurationApiSupport _service;

        public LprMatchListConfigurationApi()
        {
            // This single client is shared by the service and every method object below. The
            // environment is passed as a delegate, so EnvironmentManager.Instance is read when the
            // client invokes it, not at construction.
            var client = new LPRMatchListClient(new PluginCommandClientProvider(), () => EnvironmentManager.Instance);
            var fqIdConverter = new FQIDConverter();
            // One instance of each converter is shared between the item builders and the
            // registration number methods.
            var stringCollectionConverter = new StringCollectionConverter(new StringSplitter());

            var registrationNumbersBuilder = new LicensePlateItemsBuilder(fqIdConverter, stringCollectionConverter);
            var commonValidator = new CommonValidator();

            var matchListItemValidator = new ItemValidator(commonValidator);

            var matchListBuilder = new ConfigurationItemBuilder(matchListItemValidator, fqIdConverter, stringCollectionConverter);

            var matchListItemReaderFactory =
                new ItemReaderFactory((item, registrationNumbers) => new ItemReader(item, registrationNumbers));

            // Match list methods and registration number methods are kept in separate providers,
            // and the service receives them as separate arguments.
            var matchListMethods = new MethodProvider(new IMethod[]
                                              {
                                                  new AddMatchList(client, matchListBuilder),
                                                  new RemoveMatchList(client)
                                              });

            var registrationNumbersMethods = new MethodProvider(new IMethod[]
                                              {
                                                  new GetCustomFieldsForRegistrationNumber(client, stringCollectionConverter),
                                                  new GetRegistrationNumbersInfo(client, stringCollectionConverter),
                                                  new AddEditRegistrationNumbersInfo(client, registrationNumbersBuilder),
                                                  new DeleteRegistrationNumbers(client, registrationNumbersBuilder), 
                                                  new DeleteAllRegistrationNumbers(client)
                                              });

            // Argument order matters: the match list builder comes before the registration numbers
            // builder, match list methods before registration number methods, and the common
            // validator before the item validator.
            _service = new ConfigurationApiService(client, matchListBuilder, registrationNumbersBuilder, matchListMethods, registrationNumbersMethods, commonValidator, matchListItemValidator, matchListItemReaderFactory);
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // DRARIVEL is initialized for this request context before every delegated call. Each entry
            // point does this because any one of them can be the first call to arrive.
            DRARIVELFactory.CheckAndInitialize(requestContext);

            return _service.GetChildItems(requestContext, path);
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);

            return _service.GetItem(requestContext, path);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath, string method)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);

            // The method id reaches the service unchanged; the service holds both method
            // providers.
            return _service.InvokeMethod(requestContext, item, path, parentPath, method);
        }

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);

            return _service.SetItem(requestContext, item, path, parentPath);
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);

            return _service.ValidateItem(requestContext, item, path, parentPath);
        }
    }
}
