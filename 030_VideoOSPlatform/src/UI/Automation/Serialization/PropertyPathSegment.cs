/*
 * Handles a non-collection path step. The property's value gets its own ExpandoObject host,
 * attached to the parent under the property name, and the rest of the path is applied to that
 * value.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class PropertyPathSegment : PathSegmentBase<object, IDictionary<string, object>>
    {
        internal PropertyPathSegment(string keyPrefix, string pattern, PropertyInfoDetails propertyInfoDetails, IPathSegment nextSegment)
            : base(keyPrefix, pattern, propertyInfoDetails, nextSegment)
        {
        }

        protected override IDictionary<string, object> DoDecorate(SerializationContext context, string propertyName,
                                                                   object objectValue, object parentHostObject)
        {
            IDictionary<string, object> hostObject = context.GetOrAddHostObject<ExpandoObject>(KeyPrefix, objectValue, () => new ExpandoObject());
            AddToParentHostObject(parentHostObject, propertyName, hostObject);

            if (NextSegment != null)
            {
                NextSegment.Decorate(context, objectValue, hostObject);
            }
            else
            {
                HandleOptionDecorations(context.Options, objectValue, hostObject);
            }

            if (PropertyInfoDetails.IsRecursive)
            {
                // A recursive step such as "{Parent}" reads the same property again from the value
                // and nests it under the new host, continuing until the value is null or missing.
                Decorate(context, objectValue, hostObject);
            }

            return hostObject;
        }
    }
}
