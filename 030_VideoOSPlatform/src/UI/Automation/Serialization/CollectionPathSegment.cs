/*
 * Decorates a collection-valued property. The collection becomes a list host attached to the
 * parent, simple items are copied into that list as plain values, and every other item gets its
 * own host appended to it. Each item host is then passed to the next path segment, or to the
 * option-based decorations when this segment ends the path. For recursive properties, this same
 * segment is applied again to each item once the whole list is built.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class CollectionPathSegment : PathSegmentBase<IEnumerable, List<object>>
    {
        public CollectionPathSegment(string keyPrefix, string pattern, PropertyInfoDetails propertyInfoDetails, IPathSegment nextSegment)
            : base(keyPrefix, pattern, propertyInfoDetails, nextSegment)
        {
        }

        protected override List<object> DoDecorate(SerializationContext context, string propertyName, IEnumerable objectValue, object parentHostObject)
        {
            // The list is keyed by KeyPrefix and the collection instance, so reaching the same
            // collection again returns the same list instead of a new one.
            var list = context.GetOrAddHostObject(KeyPrefix, objectValue, () => new List<object>());
            AddToParentHostObject(parentHostObject, propertyName, list);

            var childObjects = new List<ChildObjectInfo>();
            foreach (var child in objectValue)
            {
                // Only a CollectionItemFilter filters items, testing each item's runtime type; any
                // other filter lets every item through.
                if (!(PropertyInfoDetails.TypeFilter is CollectionItemFilter collectionItemFilter) || collectionItemFilter.MatchesItem(child.GetType()))
                {
                    if (PropertyInfoDetails.IsSimpleType(child.GetType(), out _))
                    {
                        list.Add(child);
                    }
                    else
                    {
                        // Nested enumerables get a list host and other objects get an
                        // ExpandoObject, both cached per object in the context. The host is
                        // appended to the list with no property name.
                        var childObjectHost = GetChildObjectHostObject(context, KeyPrefix, child);
                        AddToParentHostObject(list, null, childObjectHost);
                        childObjects.Add(new ChildObjectInfo(child, childObjectHost));

                        if (NextSegment != null)
                        {
                            NextSegment.Decorate(context, child, childObjectHost);
                        }
                        else
                        {
                            HandleOptionDecorations(context.Options, child, childObjectHost);
                        }
                    }
                }
            }

            // Recursion starts only after every sibling has been placed in the list. It applies
            // this same segment to each non-simple item with its own host.
            if (PropertyInfoDetails.IsRecursive && childObjects.Any())
            {
                foreach (var childObject in childObjects)
                {
                    Decorate(context, childObject.Child, childObject.ChildObjectHost);
                }
            }
            return list;
        }

        private static object GetChildObjectHostObject(SerializationContext context, string keyPrefix, object child)
        {
            // The cast to object makes both branches of the conditional share one type.
            return child is IEnumerable
                ? (object)context.GetOrAddHostObject(keyPrefix, child, () => new List<object>())
                : context.GetOrAddHostObject(keyPrefix, child, () => new System.Dynamic.ExpandoObject());
        }

        private class ChildObjectInfo
        {
            public object Child { get; }
            public object ChildObjectHost { get; }
            public ChildObjectInfo(object child, object childObjectHost)
            {
                Child = child;
                ChildObjectHost = childObjectHost;
            }
        }
    }
}
