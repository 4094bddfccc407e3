/*
 * Abstract sort definition. Subclasses supply the SortDescriptions to apply to a view, their
 * reverse-direction counterpart, equality with other sorts, and a check against an existing
 * SortDescriptionCollection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    public abstract class SortBase : IEquatable<SortBase>
    {
        public abstract IEnumerable<SortDescription> SortDescriptions { get; }

        public abstract SortBase Reverse { get; }

        public abstract bool Equals(SortBase other);

        public abstract bool IsEquivalentOf(SortDescriptionCollection other);

        /// <summary>
        /// Swaps Ascending and Descending; any other value, such as an integer cast outside the
        /// enum, throws.
        /// </summary>
        protected static ListSortDirection ReverseDirection(ListSortDirection direction)
        {
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    return ListSortDirection.Descending;
                case ListSortDirection.Descending:
                    return ListSortDirection.Ascending;
                default:
                    throw new ArgumentOutOfRangeException("direction");
            }
        }
    }
}
