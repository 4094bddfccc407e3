/*
 * Describes a two-key sort: a primary property and a fallback property that orders items tied on
 * the first, each with its own direction. Like SimpleSort, the public constructors create a twin
 * with reversed directions and link the two through m_reverse. The fallbackOrderFixed flag chooses
 * whether reversing flips the fallback direction too or keeps it. IsEquivalentOf checks whether a
 * view's SortDescriptionCollection holds exactly these two keys in this order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    /// <summary>
    /// A simple class to handle sorting a list with primary/fallback properties.
    /// </summary>
    public class SimpleSortWithFallback : SortBase, IEquatable<SimpleSortWithFallback>
    {
        private readonly ListSortDirection m_direction;
        private readonly ListSortDirection m_fallbackDirection;
        private readonly string m_fallbackProperty;
        private readonly string m_propertyName;
        private readonly SimpleSortWithFallback m_reverse;

        public SimpleSortWithFallback(string property, string fallbackProperty, ListSortDirection direction, ListSortDirection fallbackDirection, bool fallbackOrderFixed) :
            this(property, fallbackProperty, direction, fallbackDirection, null)
        {
            // Example: with property Ascending and fallback Ascending, fallbackOrderFixed true
            // gives a twin of Descending then Ascending, and false gives Descending then
            // Descending.
            m_reverse = new SimpleSortWithFallback(property, fallbackProperty, ReverseDirection(direction), fallbackOrderFixed ? fallbackDirection : ReverseDirection(fallbackDirection), this);
        }

        /// <summary>
        /// Uses the primary direction for the fallback as well.
        /// </summary>
        public SimpleSortWithFallback(string property, string fallbackProperty, ListSortDirection direction, bool fallbackOrderFixed) :
            this(property, fallbackProperty, direction, direction, fallbackOrderFixed)
        {
        }

        private SimpleSortWithFallback(string property, string fallbackProperty, ListSortDirection direction, ListSortDirection fallbackDirection, SimpleSortWithFallback reverse)
        {
            if (string.IsNullOrWhiteSpace(fallbackProperty))
            {
                throw new ArgumentException("Property cannot be null or whitespace", "fallbackProperty");
            }

            if (string.IsNullOrWhiteSpace(property))
            {
                throw new ArgumentException("Property cannot be null or whitespace", "property");
            }

            // Both names are validated here in the private constructor, so the reverse twin is
            // checked too. Identical names are rejected using ordinal comparison.
            if (property == fallbackProperty)
            {
                throw new ArgumentException("Fallback cannot be the same as Property", "fallbackProperty");
            }

            m_propertyName = property;
            m_fallbackProperty = fallbackProperty;
            m_direction = direction;
            m_fallbackDirection = fallbackDirection;
            m_reverse = reverse;
        }

        public override IEnumerable<SortDescription> SortDescriptions
        {
            get
            {
                yield return new SortDescription(m_propertyName, m_direction);
                yield return new SortDescription(m_fallbackProperty, m_fallbackDirection);
            }
        }

        public override SortBase Reverse
        {
            get { return m_reverse; }
        }

        public bool Equals(SimpleSortWithFallback other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Comparing the twins' fallback directions makes instances that differ only in
            // fallbackOrderFixed unequal. Both may sort Ascending, Ascending, yet one reverses to
            // Descending, Ascending and the other to Descending, Descending.
            return string.Equals(m_propertyName, other.m_propertyName) && string.Equals(m_fallbackProperty, other.m_fallbackProperty) && m_direction == other.m_direction && m_fallbackDirection == other.m_fallbackDirection && m_reverse.m_fallbackDirection == other.m_reverse.m_fallbackDirection;
        }

        public override bool Equals(SortBase other)
        {
            return Equals(other as SimpleSortWithFallback);
        }

        public override bool IsEquivalentOf(SortDescriptionCollection other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.Count != 2)
            {
                return false;
            }
            
            // Order matters: the first entry must be the primary key and the second the fallback,
            // each with the matching direction. Any count other than two fails.
            if (m_direction == other[0].Direction)
            {
                if (m_fallbackDirection == other[1].Direction)
                {
                    if (string.Equals(m_propertyName, other[0].PropertyName))
                    {
                        return string.Equals(m_fallbackProperty, other[1].PropertyName);
                    }
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(obj as SimpleSortWithFallback);
        }

        /// <summary>
        /// The twin's direction is not part of the hash, so instances that are unequal only through
        /// fallbackOrderFixed share a hash code, which equality permits.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = m_propertyName.GetHashCode();
                hashCode = (hashCode * 397) ^ m_fallbackProperty.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)m_direction;
                hashCode = (hashCode * 397) ^ (int)m_fallbackDirection;
                return hashCode;
            }
        }
    }
}
