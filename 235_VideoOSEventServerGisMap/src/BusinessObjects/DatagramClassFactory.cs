/*
 * Turns a datagram contract object into the matching business object. It searches the public types
 * in TBusinessObject's assembly for the one whose DatagramAttribute names the datagram's runtime
 * type, then builds that type by passing the datagram to its constructor. The datagram-to-type
 * match and the assembly's exported type list are both cached in concurrent dictionaries, so after
 * the first lookup for a datagram type the assembly scan is skipped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public static class DatagramClassFactory<TBusinessObject> where TBusinessObject : class
    {
        /// <summary>
        /// Keyed by the datagram's runtime type, with the matched business object type as the
        /// value.
        /// </summary>
        private static ConcurrentDictionary<Type, Type> _businessObjectTypes = new ConcurrentDictionary<Type, Type>();
        private static ConcurrentDictionary<Type, IEnumerable<Type>> _exportedTypes = new ConcurrentDictionary<Type, IEnumerable<Type>>();

        /// <summary>
        /// Factory method creating TBusinessObject (Map/Item) from the datagram contract.
        /// </summary>
        /// <param name="data">The datagram data contract.</param>
        /// <returns>The business object.</returns>
        public static TBusinessObject CreateBusinessObject(object data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            Type type;
            // A cache hit goes straight to construction, with no reflection over attributes.
            if (!_businessObjectTypes.TryGetValue(data.GetType(), out type))
            {
                IEnumerable<Type> exportedTypes;
                if (!_exportedTypes.TryGetValue(typeof(TBusinessObject), out exportedTypes))
                {
                    exportedTypes = GetExportedTypes(typeof (TBusinessObject));
                    _exportedTypes.TryAdd(typeof(TBusinessObject), exportedTypes);
                }
                // The first exported type whose DatagramAttribute names exactly this runtime type
                // wins, so a subclass of a datagram does not match its base class's attribute.
                type = exportedTypes.FirstOrDefault(t =>
                {
                    DatagramAttribute attribute = t.GetCustomAttribute<DatagramAttribute>();
                    return attribute != null && attribute.DatagramType == data.GetType();
                });
                if (type == null)
                    throw new MapCommandInvalidTypeException(
                        string.Format(CultureInfo.InvariantCulture,
                            "No {0}-child type is associated with the datagram type of {1}", typeof(TBusinessObject).Name,
                            data.GetType().Name));
                // If another thread cached this key first, TryAdd leaves that entry in place.
                _businessObjectTypes.TryAdd(data.GetType(), type);
            }
            try
            {
                // If the matched type is not a TBusinessObject, the as cast yields null, and the
                // exception below is thrown.
                TBusinessObject businessObject = Activator.CreateInstance(type, data) as TBusinessObject;
                if (businessObject == null)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Cannot create instance of type: {0}", type));
                return businessObject;
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps constructor exceptions in TargetInvocationException, so
                // unwrapping lets callers see the constructor's own exception, such as its
                // ArgumentNullException.
                if (ex.InnerException != null)
                    throw ex.InnerException;
                throw;
            }
        }

        private static List<Type> GetExportedTypes(Type type)
        {
            return type.Assembly.GetExportedTypes().ToList();
        }
    }
}
