/*
 * Base class for the smart map web service commands. Each command call goes through
 * ExecuteWithUserValidation: it counts the request, checks the parameters for null, validates the
 * user, and only then builds and runs the command. Any exception thrown along the way reaches the
 * client as a FaultException<GisMapServiceFault>. CheckForUnsupportedData walks incoming data
 * contracts recursively with AddAllUnsupportedProperties and
 * CheckForUnsupportedBusinessObjectData, collecting unknown types and unknown properties as
 * UnsupportedData and logging each as a warning. Open and Close pass their work to an InitControl,
 * and subclasses supply Capabilities and the OnOpened and OnClosed hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;
using VideoOS.GisMapSharedData.DataContracts.Utility;
using VideoOS.Utilities.Workflow;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// Derived commands get the service container, the request counter, fault translation and the
    /// unsupported-data scan from this class.
    /// </summary>
    public abstract class GisCommandBase : IGisCommandBase
    {
        /// <summary>
        /// Created in the constructor with this instance, and used to run the open and close work
        /// in Open and Close.
        /// </summary>
        private readonly InitControl _initControl;
        /// <summary>
        /// Supplies the reflection checks that decide which properties AddAllUnsupportedProperties
        /// descends into.
        /// </summary>
        private readonly ClassDataPropertyUtil _classDataPropertyUtil = new ClassDataPropertyUtil();

        protected IServiceContainer ServiceContainer { get; }

        /// <summary>
        /// Performance Counter for map requests per second
        /// </summary>
        protected IPerformanceCounter MapRequestsPerSec { get; }

        /// <summary>
        /// Capabilities to add when server is starting up
        /// </summary>
        protected virtual IEnumerable<ServerCapability> Capabilities => Array.Empty<ServerCapability>();

        protected GisCommandBase(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec)
        {
            // The InitControl receives this instance before ServiceContainer and MapRequestsPerSec
            // are assigned.
            _initControl = new InitControl(this);
            ServiceContainer = serviceContainer;
            MapRequestsPerSec = mapRequestsPerSec;
        }

        /// <summary>
        /// Turns an expected command failure into the fault sent to the client. A null error is
        /// swapped for a placeholder MapCommandException, so a fault is still returned.
        /// </summary>
        private FaultException<GisMapServiceFault> HandleMapCommandException(MapCommandException error)
        {
            if (error == null)
            {
                GisMapFileLogger.Instance.Debug(this, "Exception in smart map web service with no exception message");
                error = new MapCommandException("No exception");
            }

            // Expected command failures are logged at Debug level, unlike unhandled exceptions,
            // which HandleUnknownException logs as Error.
            GisMapFileLogger.Instance.Debug(this, string.Format(CultureInfo.InvariantCulture, "Exception in smart map web service with message: {0}", error.Message), error);

            var faultData = new List<GisMapServiceFaultData>();
            // Only Data entries whose key and value are both strings are copied into the fault. An
            // entry with a Guid or int value is dropped, and a null Data gives an empty array.
            if (error.Data != null)
            {
                foreach (DictionaryEntry entry in error.Data)
                {
                    if (entry.Key is string key && entry.Value is string value)
                    {
                        faultData.Add(new GisMapServiceFaultData()
                        {
                            Key = key,
                            Value = value
                        });
                    }
                }
            }

            var gisServiceFault = new GisMapServiceFault()
            {
                ErrorDescription = error.ErrorDescription,
                ErrorReason = error.ErrorReason,
                Data = faultData.ToArray()
            };
            // The fault reason text is the error description, tagged with the invariant culture.
            var faultReason = new FaultReasonText(gisServiceFault.ErrorDescription, CultureInfo.InvariantCulture);

            // The "Sender" fault code marks the failure as caused by the request.
            return new FaultException<GisMapServiceFault>(gisServiceFault, new FaultReason(faultReason), new FaultCode("Sender"));
        }

        /// <summary>
        /// Turns any other exception into a fault with ErrorReason Unknown and no Data entries.
        /// methodName only appears in the log line. A null error is routed through
        /// HandleMapCommandException with a placeholder instead.
        /// </summary>
        private FaultException<GisMapServiceFault> HandleUnknownException(string methodName, Exception error)
        {
            if (error == null)
            {
                GisMapFileLogger.Instance.Debug(this, "Exception in smart map web service with no exception message");
                return HandleMapCommandException(new MapCommandException("No exception"));
            }

            GisMapFileLogger.Instance.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in smart map web service [{0}] with message: {1}", methodName, error.Message), error);

            // Only the message is sent back to the client; the exception type, the inner exceptions
            // and the stack trace are in the log.
            var description = string.Format(CultureInfo.InvariantCulture, "Unhandled exception: {0}", error.Message);
            var gisServiceFault = new GisMapServiceFault()
            {
                ErrorDescription = description,
                ErrorReason = MapCommandErrorReason.Unknown
            };
            var faultReason = new FaultReasonText(gisServiceFault.ErrorDescription, CultureInfo.InvariantCulture);

            return new FaultException<GisMapServiceFault>(gisServiceFault, new FaultReason(faultReason), new FaultCode("Sender"));
        }

        /// <summary>
        /// Records that a whole object arrived with a type this side cannot read, keyed by the id
        /// and property name it came under.
        /// </summary>
        private static void AddUnsupportedType(List<UnsupportedData> unsupportedData, Guid id, string name, string dataType)
        {
            unsupportedData.Add(new UnsupportedType()
            {
                Id = id,
                Name = name,
                DataType = dataType
            });
        }

        /// <summary>
        /// Scans every property that FindAllTypeProperties returns for the object's runtime type. A
        /// single value of a class-data-property type, or each element of an array of one, is
        /// passed back into CheckForUnsupportedData under the property name, with the parent's id.
        /// Properties of any other type add nothing.
        /// </summary>
        private List<UnsupportedData> AddAllUnsupportedProperties(Guid id, IUnknownDataProperties obj)
        {
            var unsupportedData = new List<UnsupportedData>();
            var properties = _classDataPropertyUtil.FindAllTypeProperties(obj.GetType());
            foreach (var property in properties)
            {
                var objects = new List<IUnknownDataProperties>();
                if (_classDataPropertyUtil.IsOfClassDataPropertyAttribute(property.PropertyType))
                {
                    if (property.GetValue(obj) is IUnknownDataProperties unknownProperty)
                    {
                        objects.Add(unknownProperty);
                    }
                }
                else if (_classDataPropertyUtil.IsArrayOfClassDataPropertyAttribute(property.PropertyType))
                {
                    var unknownValues = property.GetValue(obj);
                    if (unknownValues != null)
                    {
                        // A non-null value that cannot be cast to IUnknownDataProperties[] is
                        // skipped.
                        if (unknownValues is IUnknownDataProperties[] unknownPropertyArray)
                        {
                            objects.AddRange(unknownPropertyArray);
                        }
                    }
                }

                foreach (var item in objects)
                {
                    // Recursion back into CheckForUnsupportedData, so the scan goes as deep as the
                    // object graph. Null array elements return an empty result there.
                    unsupportedData.AddRange(CheckForUnsupportedData(property.Name, id, item));
                }
            }

            return unsupportedData;
        }

        /// <summary>
        /// Handles the six business object types. If the object itself is of an unknown class, one
        /// UnsupportedType is reported and its properties are not scanned. Otherwise its properties
        /// are searched. name is the property the object was found under; objName is only used in
        /// the log text.
        /// </summary>
        private IEnumerable<UnsupportedData> CheckForUnsupportedBusinessObjectData(string name, Guid id, string objName, 
            string debugName, IUnknownDataProperties obj)
        {
            if (obj == null)
            {
                return Array.Empty<UnsupportedData>();
            }

            var unsupportedData = new List<UnsupportedData>();
            if (obj is IUnknownClassData unknownClassData)
            {
                GisMapFileLogger.Instance.Warning(nameof(GisCommandBase),
                    string.Format(CultureInfo.InvariantCulture, "Unknown {0} type received, unable to persist. Id: {1} Name: \"{2}\" TypeName: \"{3}\".",
                        debugName, id, objName, unknownClassData.UnknownTypeName));

                AddUnsupportedType(unsupportedData, id, name, unknownClassData.UnknownTypeName);
            }
            else
            {
                unsupportedData.AddRange(AddAllUnsupportedProperties(id, obj));
            }

            return unsupportedData;
        }

        /// <summary>
        /// Order matters: the counter is incremented before anything can fail, so rejected calls
        /// count too. User validation runs before methodFactory is invoked, so no command is built
        /// for a user who fails validation. callerMethodName is filled in automatically with the
        /// calling member's name and is used in the null message and the unknown-exception log.
        /// </summary>
        protected async Task<TResponse> ExecuteWithUserValidation<TParameters, TResponse>(TParameters parameters, Func<Func<TParameters, UserId[], Task<TResponse>>> methodFactory,
            [CallerMemberName] string callerMethodName = "")
        {
            try
            {
                MapRequestsPerSec.Increment();
                if (parameters == null)
                {
                    throw new MapCommandArgumentNullException(string.Format(CultureInfo.InvariantCulture, 
                        "Invalid parameters in method: {0} parameters is null", callerMethodName));
                }

                // The user ids returned by the validator are passed to the command together with
                // its parameters.
                var userIds = await ServiceContainer.UserValidator.ValidateUser();

                var method = methodFactory();
                try
                {
                    // Only a DatabaseException thrown by the command itself is rewrapped here; one
                    // thrown by the validator or the factory goes straight to the outer handlers.
                    return await method(parameters, userIds);
                }
                catch (DatabaseException databaseException)
                {
                    throw new MapCommandSqlDatabaseException(string.Format(CultureInfo.InvariantCulture, "Database exception happened with the following message: {0}",
                        databaseException.Message), databaseException);
                }
            }
            catch (MapCommandException mapCommandException)
            {
                // Rethrows as a fault, so the client sees a FaultException rather than the raw
                // exception.
                throw HandleMapCommandException(mapCommandException);
            }
            catch (Exception ex)
            {
                // Any exception other than a MapCommandException lands here, including failures
                // from the user validator and from the method factory. The client gets the
                // ErrorReason Unknown and the exception's message.
                throw HandleUnknownException(callerMethodName, ex);
            }
        }

        /// <summary>
        /// For the six business object types, id is replaced by the object's own Id before
        /// descending. Any other object keeps its parent's id, so each finding names the nearest
        /// enclosing business object. For example, a plain structure inside a layer with Id L
        /// reports its unknown properties with Id L.
        /// </summary>
        protected IEnumerable<UnsupportedData> CheckForUnsupportedData(string name, Guid id, IUnknownDataProperties obj)
        {
            if (obj == null)
            {
                return Array.Empty<UnsupportedData>();
            }

            var unsupportedData = new List<UnsupportedData>();

            if (obj is MapItemData mapItemData)
            {
                id = mapItemData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, mapItemData.Name, "item", mapItemData));
            }
            else if (obj is MapLayerBrowseData mapLayerBrowseData)
            {
                id = mapLayerBrowseData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, mapLayerBrowseData.Name, "layer", mapLayerBrowseData));
            }
            else if (obj is GisMapBrowseData gisMapBrowseData)
            {
                id = gisMapBrowseData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, gisMapBrowseData.Name, "map", gisMapBrowseData));
            }
            else if (obj is RepositoryData repositoryData)
            {
                id = repositoryData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, repositoryData.Name, "repository", repositoryData));
            }
            else if (obj is MapBuildingData mapBuildingData)
            {
                id = mapBuildingData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, mapBuildingData.Name, "building", mapBuildingData));
            }
            else if (obj is MapLevelData mapLevelData)
            {
                id = mapLevelData.Id;
                unsupportedData.AddRange(CheckForUnsupportedBusinessObjectData(name, id, mapLevelData.Name, "level", mapLevelData));
            }
            else
            {
                // Search through all properties to find unsupported data
                unsupportedData.AddRange(AddAllUnsupportedProperties(id, obj));

            }

            // Unknown properties are added after the type-specific scan, so an object's nested
            // findings come before its own.
            if (obj.UnknownData != null && obj.UnknownData.Length > 0)
            {
                // An object of an unknown class has already been reported whole as an
                // UnsupportedType, so its leftover UnknownData is not reported again.
                if (!(obj is IUnknownClassData))
                {
                    // only business objects are interesting, ignore other data structures
                    foreach (var unknown in obj.UnknownData)
                    {
                        GisMapFileLogger.Instance.Warning(nameof(GisCommandBase),
                            string.Format(CultureInfo.InvariantCulture, "Unknown property received, unable to persist. Id: {0} Parent: \"{1}\" Name: \"{2}\" TypeName: \"{3}\".",
                                id, obj.GetType().Name, unknown.Name, unknown.DataType));

                        unsupportedData.Add(new UnsupportedProperty()
                        {
                            Id = id,
                            Name = unknown.Name,
                            DataType = unknown.DataType
                        });
                    }
                }
            }

            return unsupportedData;
        }

        /// <summary>
        /// Capabilities are added before OnOpened runs, so a derived class's OnOpened runs after
        /// this component's capabilities are added.
        /// </summary>
        public void Open()
        {
            _initControl.Init(() =>
            {
                // Update capabilities for this component
                ServiceContainer.ServerCapabilities.AddCapabilities(Capabilities);

                OnOpened();
            });
        }

        /// <summary>
        /// Close passes only the OnClosed hook to the InitControl; capabilities added in Open are
        /// not removed here.
        /// </summary>
        public void Close()
        {
            _initControl.Close(() =>
            {
                OnClosed();
            });
        }

        /// <summary>
        /// Override point for work that must run when the service opens, after capabilities are
        /// added.
        /// </summary>
        protected virtual void OnOpened()
        {
            // Do nothing by default.
        }

        /// <summary>
        /// Override point for work that must run when the service closes.
        /// </summary>
        protected virtual void OnClosed()
        {
            // Do nothing by default.
        }
    }
}
