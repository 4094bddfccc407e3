/*
 * Turns a path pattern into a chain of segments, one per dot-separated step. Create splits off the
 * first step and parses it into PropertyInfoDetails, covering recursion braces, a '[]' collection
 * marker with an optional item filter, and a leading '(Type)' filter. It builds a
 * PropertyPathSegment or CollectionPathSegment and recurses on the rest of the pattern for that
 * segment's next segment. A blank pattern returns null, which ends the chain.
 */
using System;
using System.Text.RegularExpressions;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class PathSegmentsFactory
    {
        /// <summary>
        /// Splits at a dot unless a ')' follows with no '(' in between, so dots inside a type
        /// filter are kept: "(System.String)Name.Tag" splits into "(System.String)Name" and "Tag".
        /// </summary>
        private static readonly Regex PropertySplitRegex = new Regex(@"\.(?![^(]*\))", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is the type name inside the leading parentheses, and group 2 is the property
        /// name after them.
        /// </summary>
        private static readonly Regex TypeFilterRegex = new Regex(@"^\(([^)]*)\)?(.*)$", RegexOptions.Compiled);
        /// <summary>
        /// Matches a name that ends in a bracket part. Group 1 is the brackets and group 2 their
        /// content, so "Items[(System.Object)]" gives "[(System.Object)]" and "(System.Object)".
        /// </summary>
        private static readonly Regex CollectionTypeAndFilterRegex = new Regex(@".*(\[(.*)\])+$", RegexOptions.Compiled);

        public static IPathSegment Create(AutomationObjectSerializationPath path)
        {
            var pattern = path.Pattern;
            if (string.IsNullOrWhiteSpace(pattern))
            {
                return null;
            }

            // Splits into at most two parts: this step and everything after it.
            var parts = PropertySplitRegex.Split(pattern, 2);
            var propertyName = parts[0];
            var remainingPattern = parts.Length == 2 ? parts[1] : null;
            var propertyInfoDetails = GetPropertyInfoDetails(propertyName);
            // For original "Content.Items[].*" and current pattern "Items[].*", the prefix is
            // "Content.".
            var keyPrefix = path.OriginalPattern.Substring(0, path.OriginalPattern.Length - pattern.Length);

            if (!propertyInfoDetails.IsCollection)
            {
                return new PropertyPathSegment(keyPrefix, pattern, propertyInfoDetails, Create(path.Update(remainingPattern)));
            }

            return new CollectionPathSegment(keyPrefix, pattern, propertyInfoDetails, Create(path.Update(remainingPattern)));
        }

        private static PropertyInfoDetails GetPropertyInfoDetails(string propertyName)
        {
            var name = propertyName;
            var isCollection = false;
            var isRecursive = false;

            // A step wrapped in braces, e.g. "{Actions[]}", is recursive. The braces must come as
            // a pair, in order, and enclose the whole step, or parsing throws.
            var recursionStart = name.IndexOf("{", StringComparison.Ordinal);
            var recursionEnd = name.IndexOf("}", StringComparison.Ordinal);
            if (recursionStart >= 0 && recursionEnd < 0 || recursionEnd >= 0 && recursionStart < 0)
            {
                throw new InvalidOperationException("Recursion syntax error. Missing start/end element.");
            }

            if (recursionStart >= 0)
            {
                if (recursionEnd >= 0 && recursionEnd < recursionStart)
                {
                    throw new InvalidOperationException("Recursion syntax error. End element before start element.");
                }

                if (recursionStart != 0 || recursionEnd != name.Length - 1)
                {
                    throw new InvalidOperationException("Recursion syntax error. Start/end element not at start/end of property path.");
                }

                isRecursive = true;
                name = name.Substring(1, name.Length - 2);
            }

            Func<Type, bool> collectionItemFilter = null;
            var match = CollectionTypeAndFilterRegex.Match(name);
            if (match.Success)
            {
                isCollection = true;
                // Removes the bracket part, so "Items[]" becomes "Items".
                name = name.Substring(0, name.Length - match.Groups[1].Length);
                if (match.Groups.Count == 3)
                {
                    var itemTypeName = match.Groups[2].Value;
                    if (!string.IsNullOrWhiteSpace(itemTypeName))
                    {
                        // Drops the first and last characters of the bracket content, so
                        // "(System.Object)" gives "System.Object".
                        itemTypeName = itemTypeName.Substring(1, itemTypeName.Length - 2);
                        var invertItemFilter = false;
                        // A leading '!' inverts the filter, keeping only items not assignable to
                        // the type.
                        if (itemTypeName.StartsWith("!"))
                        {
                            itemTypeName = itemTypeName.Substring(1);
                            invertItemFilter = true;
                        }

                        // Type.GetType resolves the name, so types outside mscorlib and this
                        // assembly need an assembly-qualified name; an unresolved name throws.
                        var itemType = Type.GetType(itemTypeName);
                        if (itemType == null)
                        {
                            throw new InvalidOperationException("Unable to load type from type collection item filter: '" + itemTypeName + "'");
                        }

                        collectionItemFilter = t => invertItemFilter ? !itemType.IsAssignableFrom(t) : itemType.IsAssignableFrom(t);
                    }
                }
            }

            Func<Type, bool> propertyFilter = null;
            // A filter such as "(System.Windows.UIElement)Content" keeps the property only when
            // its value's type is assignable to the named type; '!' inverts it, as it does for
            // item filters.
            if (name.StartsWith("("))
            {
                match = TypeFilterRegex.Match(name);
                if (match.Success)
                {
                    var filterTypeName = match.Groups[1].Value;
                    name = match.Groups[2].Value;
                    var invertFilter = false;
                    if (filterTypeName.StartsWith("!"))
                    {
                        filterTypeName = filterTypeName.Substring(1);
                        invertFilter = true;
                    }

                    var filterType = Type.GetType(filterTypeName);
                    if (filterType == null)
                    {
                        throw new InvalidOperationException("Unable to load type from type filter: '" + filterTypeName + "'");
                    }

                    propertyFilter = t => invertFilter ? !filterType.IsAssignableFrom(t) : filterType.IsAssignableFrom(t);
                }
                else
                {
                    throw new InvalidOperationException("Invalid syntax for property: '" + propertyName + "'");
                }
            }

            TypeFilterBase typeFilter;
            if (!isCollection)
            {
                typeFilter = new PropertyTypeFilter(propertyFilter);
            }
            else
            {
                typeFilter = new CollectionItemFilter(propertyFilter, collectionItemFilter);
            }

            var propertyInfoDetails = new PropertyInfoDetails(name, isCollection, isRecursive, typeFilter);
            // The "*" wildcard only reads simple values, so it cannot be combined with recursion
            // braces.
            if (propertyInfoDetails.IsRecursive && propertyInfoDetails.IsSimpleTypeWildcard)
            {
                throw new InvalidOperationException("Recursion prefix '$' is now allowed in combination with property wildcard '*'. Wildcards only operate on simple types; thus no recursion.");
            }

            return propertyInfoDetails;
        }
    }
}
