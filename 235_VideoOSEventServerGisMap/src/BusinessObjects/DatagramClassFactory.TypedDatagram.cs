/*
 * Turns a datagram object into the business object class that declares its type with a
 * DatagramAttribute, looking among the public types of TBusinessObject's assembly.
 * CreateBusinessObject checks a cache keyed by the datagram's runtime type, scans and caches on a
 * miss, then calls the found class's constructor that takes the datagram. Because the fields are
 * static on a generic class, each TDatagram/TBusinessObject pairing keeps its own caches.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using VideoOS.GisMapSharedData.CommandExceptions;
    using VideoOS.GisMapSharedData.DataContracts.Attributes;

    public static class DatagramClassFactory<TDatagram, TBusinessObject>
        where TDatagram : class, new()
        where TBusinessObject : class
    {
        #region Static Fields

        private static ConcurrentDictionary<Type, Type> _businessObjectTypes = new ConcurrentDictionary<Type, Type>();

        private static ConcurrentDictionary<Type, IEnumerable<Type>> _exportedTypes =
            new ConcurrentDictionary<Type, IEnumerable<Type>>();

        #endregion

        #region Public Methods and Operators

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static TBusinessObject CreateBusinessObject(object data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // A cache hit skips the reflection scan. A datagram type that never resolves is never
            // cached, so it is rescanned on every call.
            if (!_businessObjectTypes.TryGetValue(data.GetType(), out Type businessObjectType))
            {
                if (!_exportedTypes.TryGetValue(typeof(TBusinessObject), out IEnumerable<Type> exportedTypes))
                {
                    exportedTypes = GetExportedTypes(typeof(TBusinessObject));
                    _exportedTypes.TryAdd(typeof(TBusinessObject), exportedTypes);
                }

                // Matches by exact type equality, so a subclass of a declared datagram type does
                // not resolve. With several matches, the first in assembly order wins.
                businessObjectType = exportedTypes.FirstOrDefault(
                    t =>
                        {
                            var attr = Attribute.GetCustomAttribute(t, typeof(DatagramAttribute)) as DatagramAttribute;
                            return attr != null && attr.DatagramType == data.GetType();
                        });
                if (businessObjectType == null)
                {
                    throw new MapCommandInvalidTypeException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "No {0}-child type is associated with the datagram type of {1}",
                            typeof(TBusinessObject).Name,
                            data.GetType().Name));
                }

                // TryAdd keeps an entry that another thread stored first, so concurrent misses
                // just repeat the same work.
                _businessObjectTypes.TryAdd(data.GetType(), businessObjectType);
            }

            try
            {
                // Needs a public constructor taking the datagram. For example, if a
                // CameraMapItemData resolves to CameraItem, that constructor always throws
                // MapCommandObsoleteItemTypeException.
                var bo = Activator.CreateInstance(businessObjectType, data) as TBusinessObject;
                if (bo == null)
                {
                    throw new InvalidOperationException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot create instance of type: {0}",
                            businessObjectType));
                }

                return bo;
            }
            catch (TargetInvocationException exception)
            {
                if (exception.InnerException != null)
                {
                    // Rethrows the constructor's own exception, so callers see it rather than the
                    // reflection wrapper.
                    throw exception.InnerException;
                }

                throw;
            }
        }

        #endregion

        private static IEnumerable<Type> GetExportedTypes(Type type)
        {
            // Returns every public type, not only TBusinessObject subclasses; the attribute filter
            // above does the narrowing.
            var types = type.Assembly.GetExportedTypes();
            return types.ToList();
        }
    }
}
