/*
 * Describes a sort on one property in one direction and exposes it as a single SortDescription. It
 * can also test whether a view's SortDescriptionCollection already matches it. Each public
 * construction builds a pair of instances that point at each other, so Reverse needs no allocation
 * and Reverse.Reverse returns the original object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    public class SimpleSort : SortBase, IEquatable<SimpleSort>
    {
        private readonly ListSortDirection m_direction;
        private readonly string m_propertyName;
        private readonly SimpleSort m_reverse;

        /// <summary>
        /// The chained private constructor validates the name and leaves m_reverse null. This body
        /// then creates the opposite-direction twin and passes itself as the twin's reverse.
        /// </summary>
        public SimpleSort(string propertyName, ListSortDirection direction) :
            this(propertyName, direction, null)
        {
            m_reverse = new SimpleSort(propertyName, ReverseDirection(direction), this);
        }

        private SimpleSort(string propertyName, ListSortDirection direction, SimpleSort reverse)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentException("Invalid property name", "propertyName");
            }

            m_reverse = reverse;
            m_propertyName = propertyName;
            m_direction = direction;
        }

        public string PropertyName
        {
            get { return m_propertyName; }
        }

        public ListSortDirection Direction
        {
            get { return m_direction; }
        }

        public override IEnumerable<SortDescription> SortDescriptions
        {
            get
            {
                yield return new SortDescription(m_propertyName, m_direction);
            }
        }

        public override SortBase Reverse
        {
            get { return m_reverse; }
        }

        /// <summary>
        /// Two sorts are equal when direction and property name match; the reverse twin plays no
        /// part.
        /// </summary>
        public bool Equals(SimpleSort other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return m_direction == other.m_direction && string.Equals(m_propertyName, other.m_propertyName);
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

            return Equals(obj as SimpleSort) || Equals(obj as SortDescriptionCollection);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply wrap instead of throwing in a checked build.
                // Descending, for example, casts to 1 and becomes 397 before the XOR.
                return ((int)m_direction * 397) ^ m_propertyName.GetHashCode();
            }
        }

        public override bool IsEquivalentOf(SortDescriptionCollection other)
        {
            // Matches only a collection with exactly one entry whose property name and direction
            // equal this sort's, so an empty collection or a multi-key sort never matches.
            if (other == null || other.Count != 1)
            {
                return false;
            }

            if (other[0].PropertyName == PropertyName)
            {
                return other[0].Direction == Direction;
            }

            return false;
        }

        public override bool Equals(SortBase other)
        {
            var otherSimple = other as SimpleSort;
            if (otherSimple == null)
            {
                return false;
            }
            return otherSimple.PropertyName == PropertyName && otherSimple.Direction == Direction;
        }
    }
}
