/*
 * Declares the WCF service contract for reading and changing configuration items remotely. It has
 * sixteen operations that take item paths, item-type strings, ConfigurationItem values or filters
 * as arguments. They return single items or arrays of items, a ValidateResult, MethodInfo values,
 * a bool or a string dictionary. Items usually come back from the read operations, are changed by
 * the caller, and go back through SetItem or ValidateItem. Every operation lists the same seven
 * fault types, so a client can handle one fixed set of typed faults for any call.
 */
namespace VideoOS.ConfigurationAPI
{
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The attribute's Namespace qualifies the contract's message and type names in the published
    /// metadata; changing it breaks clients generated against the old value even when no operation
    /// changes.
    /// </summary>
    [ServiceContract(Namespace = "http://VideoOS.Net/ConfigurationService")]
    public interface IConfigurationService
    {
        /// <summary>
        /// Returns a single ConfigurationItem for one path string. The FaultContract lines put
        /// these fault detail types into the operation's metadata, so a client can catch
        /// FaultException&lt;T&gt; for each of them. The same list of seven repeats on every
        /// operation below, so a new fault type must be added to each operation separately to
        /// become part of its contract.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem GetItem(string path);
        
        /// <summary>
        /// Takes a type string rather than a path and returns an array; itemType is an
        /// unconstrained string, so a value from ItemTypes compiles exactly like any misspelled
        /// literal.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem[] GetItems(string itemType);
        
        /// <summary>
        /// Sends a whole ConfigurationItem back and returns a ValidateResult, the same result type
        /// as ValidateItem, so callers inspect one type for both calls.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ValidateResult SetItem(ConfigurationItem item);
        
        /// <summary>
        /// Returns only a bool for a path, so a caller can check a path before asking GetChildItems
        /// for the full array with the same argument.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        bool HasChildItems(string path);

        /// <summary>
        /// Takes the same path form as GetItem and HasChildItems and returns whole
        /// ConfigurationItem objects, not paths.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem[] GetChildItems(string path);

        /// <summary>
        /// Builds an item from a type string plus a Property array; the result is a
        /// ConfigurationItem, the type that SetItem and ValidateItem accept.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem ConstructItem(string itemType, Property[] properties);
        
        /// <summary>
        /// Differs from ConstructItem by taking a parent path instead of properties, so both the
        /// item type and the parent location are plain strings.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem ConstructChildItem(string itemType, string parentPath);
        
        /// <summary>
        /// Takes the same ConfigurationItem input as SetItem and returns the same ValidateResult
        /// type.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ValidateResult ValidateItem(ConfigurationItem item);

        /// <summary>
        /// The only operation that returns void; because IsOneWay is not set, the call is still
        /// request-reply, so a declared fault still reaches the caller.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        void DeleteItem(string path);

        /// <summary>
        /// Takes a path and returns an array of items, like GetChildItems; the operation name on
        /// the wire defaults to this method name, so renaming it changes the contract.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem[] GetDependantItems(string path);

        /// <summary>
        /// The only operation with no parameters; its result depends on no path, type or item
        /// passed in.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        MethodInfo[] GetMethodInfos();

        /// <summary>
        /// Single-result counterpart of GetMethodInfos, selected by a methodId string.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        MethodInfo GetMethodInfo(string methodId);

        /// <summary>
        /// Takes an item and a method string and returns a ConfigurationItem rather than void, so
        /// the outcome of the call comes back as another item.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem InvokeMethod(ConfigurationItem item, string method);

        /// <summary>
        /// Returns a Dictionary&lt;string, string&gt;; the data contract serializer sends it as a
        /// list of key/value pairs, and a generated client proxy may show it as a dictionary or as
        /// an array depending on its settings.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        Dictionary<string, string> GetTranslations(string languageId);
        
        /// <summary>
        /// Extends GetChildItems with two arrays, one of type strings and one of ItemFilter values,
        /// and still returns a ConfigurationItem array.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] itemFilters);

        /// <summary>
        /// Starts from one ItemFilter instead of a path, unlike GetChildItemsHierarchy, which takes
        /// an array of filters; maxResult is a plain int whose handling is left to the
        /// implementation.
        /// </summary>
        [FaultContract(typeof(ConfigurationFaultException.ArgumentExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.ArgumentNullExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.LicenseExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.NotSupportedExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.PathNotFoundExceptionFault))]
        [FaultContract(typeof(ConfigurationFaultException.UnauthorizedAccessFault))]
        [FaultContract(typeof(ConfigurationFaultException.ServerExceptionFault))]
        [OperationContract]
        ConfigurationItem[] QueryItems(ItemFilter itemFilter, int maxResult);
    }
}
