/*
 * Builds a dynamic ExpandoObject tree from an object, hands that root to the supplied JSON
 * serializer and returns the resulting text. Each pattern becomes a path segment that decorates
 * the shared root. All segments share one SerializationContext, so a host built for an object is
 * reused under the same key.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class AutomationObjectSerializer
    {
        internal static string Serialize(
            object obj,
            List<AutomationObjectSerializationPath> patterns,
            AutomationObjectSerializationOptions options,
            Func<object, string> jsonSerializer)
        {
            options = options ?? new AutomationObjectSerializationOptions();

            dynamic hostObject = new ExpandoObject();
            var context = new SerializationContext(options);

            // Segments run in reverse list order. With null patterns, the root stays an empty
            // ExpandoObject.
            foreach (var pathSegment in (patterns?.Select(PathSegmentsFactory.Create) ?? Enumerable.Empty<IPathSegment>()).Reverse())
            {
                pathSegment.Decorate(context, obj, hostObject);
            }

            // A null jsonSerializer makes the method return null.
            return jsonSerializer?.Invoke(hostObject);
        }
    }
}
