/*
 * Holds the shared logic for one step of a property path that walks an object graph by reflection
 * and copies what it finds into a tree of host objects, either dictionaries or lists, for a JSON
 * serializer. A segment reads its property from the current object; for "*" it reads all simple
 * properties. Simple values are written straight into the parent host, and complex values go to
 * the derived DoDecorate, which builds the child host and continues with NextSegment. Option
 * metadata such as hash code and type name is written into dictionary hosts as the walk passes
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    /// <summary>
    /// Base class for specific data retrieval strategies (e.g. PropertyPathSegment via reflection vs CollectionPathSegment
    /// where hostObject represents a subpath of the object being traversed).
    /// </summary>
    /// <typeparam name="TObjectValue">Type of value retrieved/used when building object tree.</typeparam>
    /// <typeparam name="THostObject">Type of object used when building 'resulting' object tree (for
    /// serialization by e.g. JSON.NET.</typeparam>
    internal abstract class PathSegmentBase<TObjectValue, THostObject> : IPathSegment
    {
        /// <summary>
        /// Keys under which HandleOptionDecorations writes metadata into a dictionary host,
        /// alongside the object's own property entries.
        /// </summary>
        public const string HashCodePropertyName = "HashCode";
        public const string TypeNamePropertyName = "TypeName";
        public const string AssemblyQualifiedTypeNamePropertyName = "AssemblyQualifiedTypeName";
        public const string ToStringValueHashCodePropertyName = "ToStringValue";

        /// <summary>
        /// The part of the original pattern consumed before this segment, e.g. "Content." when this
        /// segment's pattern is "Items[].*"; PropertyPathSegment uses it to key host objects in the
        /// context.
        /// </summary>
        protected string KeyPrefix { get; }
        protected string Pattern { get; }
        /// <summary>
        /// Null when this is the last step of the path.
        /// </summary>
        protected IPathSegment NextSegment { get; }

        public PropertyInfoDetails PropertyInfoDetails { get; }

        protected PathSegmentBase(string keyPrefix, string pattern, PropertyInfoDetails propertyInfoDetails, IPathSegment nextSegment)
        {
            KeyPrefix = keyPrefix;
            Pattern = pattern;
            PropertyInfoDetails = propertyInfoDetails;
            NextSegment = nextSegment;
        }

        protected abstract THostObject DoDecorate(SerializationContext context, string propertyName,
                                                  TObjectValue objectValue, object parentHostObject);

        /// <summary>
        /// Attaches the child host only once. An existing dictionary key is left as it is, a list
        /// gets no duplicate entry by Equals, and any other parent type is ignored.
        /// </summary>
        protected void AddToParentHostObject(object parentHostObject, string propertyName,
                                             object hostObject)
        {
            var current = parentHostObject;
            if (current is IDictionary<string, object> parentHostDictionary &&
                !parentHostDictionary.ContainsKey(propertyName))
            {
                parentHostDictionary.Add(propertyName, hostObject);
            }
            else if (current is List<object> parentCollection && !parentCollection.Contains(hostObject))
            {
                parentCollection.Add(hostObject);
            }
        }

        protected static void HandleOptionDecorations(AutomationObjectSerializationOptions options,
                                                      object objectToSerialize,
                                                      object parentHostObject)
        {
            var hostObjectDictionary = parentHostObject as IDictionary<string, object>;

            // hostObject is a collection - cannot set properties; get out.
            if (hostObjectDictionary == null)
            {
                return;
            }

            // Each flag overwrites its key, so repeated visits to the same host keep the latest
            // value; objectToSerialize must not be null.
            if (options.IncludeHashCode)
            {
                hostObjectDictionary[HashCodePropertyName] = objectToSerialize.GetHashCode();
            }

            if (options.IncludeTypeName)
            {
                hostObjectDictionary[TypeNamePropertyName] = objectToSerialize.GetType().Name;
            }

            if (options.IncludeAssemblyQualifiedTypeName)
            {
                hostObjectDictionary[AssemblyQualifiedTypeNamePropertyName] =
                    objectToSerialize.GetType().AssemblyQualifiedName;
            }

            // The text is cut to ToStringValueMaxCharacterCount characters, so with a limit of 5
            // "Button" becomes "Butto". A null ToString result is stored as an empty string.
            if (options.IncludeToStringValue)
            {
                var value = objectToSerialize.ToString() ?? string.Empty;
                hostObjectDictionary[ToStringValueHashCodePropertyName] =
                    value.Substring(
                        0,
                        Math.Min(value.Length, options.ToStringValueMaxCharacterCount));
            }
        }

        /// <summary>
        /// Handles one value already read from the current object. Simple values end the path: they
        /// are written into the parent under propertyName, and the parent is returned as the host.
        /// Any other value must pass the type filter and the '[]' syntax check before DoDecorate
        /// builds its host.
        /// </summary>
        private DecorationResult DecorateFromObject(SerializationContext context,
                                                    object parentHostObject,
                                                    object objectValue,
                                                    string propertyName)
        {
            if (PropertyInfoDetails.IsSimpleType(objectValue.GetType(), out var simpleTypeInfo))
            {
                // A leaf value cannot be descended into, so a pattern such as "Name.Length", where
                // Name is a string, throws here.
                if (NextSegment != null)
                {
                    throw new InvalidOperationException(
                        "Property is a simple type ('" + objectValue.GetType().Name +
                        "') but the pattern indicates otherwise: '" + Pattern + "'");
                }

                if (!ShouldInclude(objectValue.GetType()))
                {
                    return new DecorationResult(false, null, null);
                }

                // For "simple types", we need to manually add the property to our (dictionary) resulting object.
                var sourceObject = simpleTypeInfo.IsEnum ? objectValue.ToString() : objectValue;
                // Enums were turned into their name text above, so an enum value appears as e.g.
                // "Visible" rather than a number.
                SetPropertyInHostObject(parentHostObject, propertyName, sourceObject);
                return new DecorationResult(true, objectValue, parentHostObject);
            }

            if (!ShouldInclude(objectValue.GetType()))
            {
                return new DecorationResult(false, null, null);
            }

            // Strings are IEnumerable, but they were handled above as simple types and never reach
            // this check.
            VerifyCollectionSyntax(objectValue);

            var hostObject = DoDecorate(context, propertyName, (TObjectValue)objectValue, parentHostObject);
            return new DecorationResult(true, objectValue, hostObject);
        }

        private void VerifyCollectionSyntax(object objectValue)
        {
            if (objectValue is IEnumerable && !PropertyInfoDetails.IsCollection)
            {
                throw new InvalidOperationException(
                    "Property is a collection type ('" + objectValue.GetType().Name +
                    "'), please add '[]' suffix to the property name");
            }

            if (!(objectValue is IEnumerable) && PropertyInfoDetails.IsCollection)
            {
                throw new InvalidOperationException(
                    "Property is not a collection type ('" + objectValue.GetType().Name +
                    "'), please remove the '[]' suffix from the property name");
            }
        }

        /// <summary>
        /// Writes only into dictionary hosts and overwrites any existing entry; a list host is left
        /// unchanged.
        /// </summary>
        private static void SetPropertyInHostObject(object hostObject, string propertyName, object value)
        {
            if (hostObject is IDictionary<string, object> hostObjectDictionary)
            {
                hostObjectDictionary[propertyName] = value;
            }
        }

        public bool ShouldInclude(Type type)
        {
            return PropertyInfoDetails.TypeFilter == null || PropertyInfoDetails.TypeFilter.Matches(type);
        }

        /// <summary>
        /// Entry point for a segment: writes the option metadata of objectToSerialize into the
        /// parent host, then reads this segment's property. The result tells whether a value was
        /// created, together with that value and its host.
        /// </summary>
        public DecorationResult Decorate(SerializationContext context,
                                         object objectToSerialize,
                                         object parentHostObject)
        {
            HandleOptionDecorations(context.Options, objectToSerialize, parentHostObject);

            // For "*", every readable simple property is copied. A wildcard followed by another
            // step throws on the first non-null value, because simple values cannot have a next
            // segment.
            if (PropertyInfoDetails.IsSimpleTypeWildcard)
            {
                if (!PropertyInfoDetails.TryGetValues(objectToSerialize, out var simpleTypeValues))
                {
                    return new DecorationResult(false, null, null);
                }

                List<DecorationResult> actualResults = new List<DecorationResult>();
                foreach (var simpleTypeValue in simpleTypeValues)
                {
                    if (ShouldInclude(simpleTypeValue.Type))
                    {
                        if (simpleTypeValue.Value != null)
                        {
                            var actualResult = DecorateFromObject(context, parentHostObject, simpleTypeValue.Value,
                                                                  simpleTypeValue.Name);
                            actualResults.Add(actualResult);
                        }
                        else
                        {
                            // Null values are still recorded as null entries, but they do not
                            // count as created.
                            SetPropertyInHostObject(parentHostObject, simpleTypeValue.Name, null);
                        }
                    }
                }

                // The list only tells whether anything was written; the first created entry
                // supplies the returned value, and its host is the parent itself.
                var result = actualResults.FirstOrDefault(r => r.WasObjectCreated);
                if (result == null)
                {
                    return new DecorationResult(false, null, null);
                }

                return new DecorationResult(true, result.ObjectValue, result.HostObject);
            }
            else
            {
                // A missing property also lands here, since TryGetValue catches the reflection
                // failure; the name is then recorded with a null value.
                if (!PropertyInfoDetails.TryGetValue(objectToSerialize, out object objectValue) ||
                    objectValue == null)
                {
                    SetPropertyInHostObject(parentHostObject, PropertyInfoDetails.Name, null);
                    return new DecorationResult(false, null, null);
                }

                return DecorateFromObject(context, parentHostObject, objectValue, PropertyInfoDetails.Name);
            }
        }
    }
}
