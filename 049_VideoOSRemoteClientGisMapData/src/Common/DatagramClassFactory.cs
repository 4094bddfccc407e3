using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Helper class for to create a <c>MapItem</c> or <c>LinkInformation</c> instance and corresponding datagram.
    /// </summary>
    public class DatagramClassFactory<TDatagram, TRoot> where TDatagram : class, new() where TRoot : class
    {
        /// <summary>
        /// Create a new instance of the <c>MapItem</c> or <c>LinkInformation</c> child class based on the supplied datagram.
        /// </summary>
        [NotNull]
        public static TRoot CreateFrom([NotNull] object data, UIContext context, params object[] ctorArg)
        {
            // Only data is checked; context may be null.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // locate the map item class based on the datagram id,
            Type targetType = GetTargetTypeFromDatagramType(data);
            if (targetType == null)
            {
                throw new InvalidOperationException(
                    "No " + typeof (TRoot).Name + "-child type is associated with the datagram type of " +
                    data.GetType().Name);
            }

            // create a new instance 
            var ret = ((ctorArg == null)
                           ? Activator.CreateInstance(targetType)
                           : Activator.CreateInstance(targetType, ctorArg))
                          as TRoot;
            // The 'as' cast yields null when the matched type is not a TRoot, because the lookup
            // does not filter on inheritance.
            if (ret == null)
            {
                throw new InvalidOperationException("Cannot create instance of type: " + targetType);
            }

            return ret;
        }

        /// <summary>
        /// Create a new instance of the <c>MapItem</c> or <c>LinkInformation</c> child class based on the supplied datagram.
        /// </summary>
        [NotNull]
        public static TRoot CreateFrom([NotNull] object data, UIContext context, Type resolvedTargetType, params object[] ctorArg)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // locate the map item class based on the datagram id,
            Type targetType = resolvedTargetType ?? GetTargetTypeFromDatagramType(data);
            if (targetType == null)
            {
                throw new InvalidOperationException("No " + typeof(TRoot).Name + "-child type is associated with the datagram type of " + data.GetType().Name);
            }

            // create a new instance 
            var ret = ((ctorArg == null)
                           ? Activator.CreateInstance(targetType)
                           : Activator.CreateInstance(targetType, ctorArg))
                          as TRoot;
            if (ret == null)
            {
                throw new InvalidOperationException("Cannot create instance of type: " + targetType);
            }

            return ret;
        }

        /// <summary>
        /// Create a <c>TDatagram</c> datagram instance based on the supplied <c>MapItem</c>.
        /// </summary>
        [NotNull]
        public static TDatagram CreateDatagram([NotNull] TRoot source, UIContext context)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // locate the datagram based on the map item class attributes
            var datagramType = source.GetType().GetCustomAttribute<DatagramAttribute>();
            if (datagramType == null)
            {
                throw new InvalidOperationException("Cannot create datagram for type '" + source.GetType().Name + "': not DatagramAttribute associated with the type.");
            }

            // create a new instance 
            var ret = Activator.CreateInstance(datagramType.DatagramType) as TDatagram;
            if (ret == null)
            {
                throw new InvalidOperationException("Cannot instantiate datagram for the type: " + source.GetType().Name);
            }
            return ret;
        }

        /// <summary>
        /// Locate the TRoot-child class associated with the supplied datagram.
        /// </summary>
        private static Type GetTargetTypeFromDatagramType(object data)
        {
            Type targetType;
            // A miss is stored too, including a null result, so a datagram type with no match is
            // looked up only once per closed generic type.
            if (!_datagramToItemType.TryGetValue(data.GetType(), out targetType))
            {
                // locate all TRoot child types   
                var childTypes = GetChildTypes(typeof(TRoot));

                // find type matching the datagram
                _datagramToItemType[data.GetType()] = targetType = childTypes.FirstOrDefault(
                    t =>
                    {
                        var typeAttribute = t.GetCustomAttribute(typeof(DatagramAttribute)) as DatagramAttribute;
                        return (typeAttribute != null) && (typeAttribute.DatagramType == data.GetType());
                    }
                    );
            }
            return targetType;
        }

        /// <summary>
        /// List all publicly exported types in the supplied type's assembly.
        /// </summary>
        /// <param name="type">Type to locate child types for.</param>
        private static IEnumerable<Type> GetChildTypes(Type type)
        {
            // Returns every public type in the assembly of TRoot, not only types derived from it.
            return type.Assembly.GetExportedTypes().ToList();
        }

        /// <summary>
        /// Static fields belong to each closed generic type, so every TDatagram/TRoot pair keeps
        /// its own cache. Two threads that miss together may both scan and store the same result.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Type> _datagramToItemType = new ConcurrentDictionary<Type, Type>();
    }
}
