namespace VideoOS.ConfigurationApi.ClientService
{
    /// <summary>
    /// The Configuration API service of the management server, as its clients see it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://VideoOS.Net/ConfigurationService", ConfigurationName="VideoOS.ConfigurationApi.ClientService.IConfigurationService")]
    public interface IConfigurationService
    {
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ArgumentExceptionFault))]
        ConfigurationItem GetItem(string path);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem[] GetItems(string itemType);

        [System.ServiceModel.OperationContractAttribute()]
        ValidateResult SetItem(ConfigurationItem item);

        [System.ServiceModel.OperationContractAttribute()]
        bool HasChildItems(string path);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem[] GetChildItems(string path);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem ConstructItem(string itemType, Property[] properties);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem ConstructChildItem(string itemType, string parentPath);

        [System.ServiceModel.OperationContractAttribute()]
        ValidateResult ValidateItem(ConfigurationItem item);

        [System.ServiceModel.OperationContractAttribute()]
        void DeleteItem(string path);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem[] GetDependantItems(string path);

        [System.ServiceModel.OperationContractAttribute()]
        MethodInfo[] GetMethodInfos();

        [System.ServiceModel.OperationContractAttribute()]
        MethodInfo GetMethodInfo(string methodId);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem InvokeMethod(ConfigurationItem item, string method);

        [System.ServiceModel.OperationContractAttribute()]
        System.Collections.Generic.Dictionary<string, string> GetTranslations(string languageId);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] itemFilters);

        [System.ServiceModel.OperationContractAttribute()]
        ConfigurationItem[] QueryItems(ItemFilter itemFilter, int maxResult);
    }
}
