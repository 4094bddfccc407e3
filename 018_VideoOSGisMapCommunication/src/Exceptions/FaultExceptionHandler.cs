/*
 * Turns a GIS map service fault into a typed exception and throws it. On first use, every type in
 * the assembly that holds MapCommandException and carries a MapCommandExceptionAttribute is
 * indexed by that attribute's ErrorReason. HandleFaultException looks up the fault's reason in
 * that index and builds the matching type from the fault's description, with the fault as inner
 * exception. It then copies the fault's key/value data into the exception's Data and throws it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Exceptions
{
    public static class FaultExceptionHandler
    {
        /// <summary>
        /// Only the first MapCommandExceptionAttribute on a type is used; two types with the same
        /// ErrorReason make ToDictionary throw when the class is first initialised.
        /// </summary>
        private static Dictionary<string, Type> _attributes =
            Assembly.GetAssembly(typeof(MapCommandException))
            .GetTypes().Select(t => new { t, attributes = t.GetCustomAttributes(typeof(MapCommandExceptionAttribute), true) })
            .Where(t => t.attributes != null && t.attributes.Length > 0)
            .Select(t => new { Type = t.t, Attribute = t.attributes.Cast<MapCommandExceptionAttribute>().ElementAt(0) })
            .ToDictionary(x => x.Attribute.ErrorReason, x => x.Type);

        private static Type FindCorrectException(string errorReason)
        {
            if (_attributes.TryGetValue(errorReason, out Type type))
            {
                return type;
            }
            // An unknown reason falls back to the base MapCommandException, so every fault still
            // maps to some type.
            return typeof(MapCommandException);
        }

        public static void HandleFaultException(FaultException<GisMapServiceFault> error)
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }

            // The chosen type needs a constructor taking (string, exception), or
            // Activator.CreateInstance throws instead of the mapped exception.
            MapCommandException ex = Activator.CreateInstance(FindCorrectException(error.Detail.ErrorReason), error.Detail.ErrorDescription, error) as MapCommandException;

            if (error.Detail.Data != null)
            {
                foreach (GisMapServiceFaultData e in error.Detail.Data)
                {
                    // The indexer overwrites, so a repeated key keeps its last value.
                    ex.Data[e.Key] = e.Value;
                }
            }

            throw ex;
        }
    }
}
