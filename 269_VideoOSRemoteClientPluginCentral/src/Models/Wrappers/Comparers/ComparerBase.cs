/*
 * Orders search result wrappers by a list of member accessors chosen by each subclass, comparing
 * them in turn until one differs. Null wrappers and null member values sort after non-null ones.
 * When every accessor ties, the wrappers' hash codes decide, so only wrappers with equal hash
 * codes compare as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers
{
    internal abstract class ComparerBase: IComparer<ISearchResultDataWrapper>
    {
        /// <summary>
        /// Copied into a list at construction; a null sequence becomes empty, leaving only the null
        /// check and the hash code to decide the order.
        /// </summary>
        private readonly List<Func<ISearchResultDataWrapper, IComparable>> _memberAccessors;

        protected ComparerBase(IEnumerable<Func<ISearchResultDataWrapper, IComparable>> memberAccessors)
        {
            _memberAccessors = memberAccessors?.ToList() ?? new List<Func<ISearchResultDataWrapper, IComparable>>(0);
        }

        /// <summary>
        /// Returns -1 when only y is null, 1 when only x is null, 0 when both are null, and null
        /// when both are set, meaning the caller must compare the values itself.
        /// </summary>
        protected int? CompareNullValues(Object x, Object y)
        {
            if (x != null && y == null)
                return -1;
            if (x == null && y != null)
                return 1;
            return x == null ? 0 : (int?) null;
        }

        public virtual int Compare(ISearchResultDataWrapper x, ISearchResultDataWrapper y)
        {
            var result = CompareNullValues(x, y);
            // Only return here if there was a difference between null values.
            if (result != null)
                return result.Value;

            foreach (var memberAccessor in _memberAccessors)
            {
                IComparable itemX = memberAccessor(x);
                IComparable itemY = memberAccessor(y);
                // Two null member values count as equal and move on to the next accessor, while a
                // single null decides the order with the null last.
                result = CompareNullValues(itemX, itemY);
                // Only break here if there was a null value, otherwise continue with next member accessor.
                if (result != null)
                {
                    if (result.Value == 0)
                        continue;
                    return result.Value;
                }

                // CompareTo receives the other wrapper's value for the same accessor, so both
                // values must be of a type that can be compared with each other.
                var compare = itemX.CompareTo(itemY);
                if (compare != 0)
                    return compare;
            }

            // Try last resort: order by hash code
            return HashCodeMemberAccessor(x).CompareTo(HashCodeMemberAccessor(y));
        }

        /// <summary>
        /// Shared accessors for subclasses; CameraIdMemberAccessor reads w.Item.FQID.ObjectId, so
        /// it needs Item and its FQID to be set.
        /// </summary>
        protected static Func<ISearchResultDataWrapper, IComparable> BeginTimeWithPaddingMemberAccessor { get; } =
            w => w.BeginTimeWithPadding;
        protected static Func<ISearchResultDataWrapper, IComparable> TriggerTimeMemberAccessor { get; } =
            w => w.TriggerTime;

        protected static Func<ISearchResultDataWrapper, IComparable> IdMemberAccessor { get; } =
            w => w.Id;

        protected static Func<ISearchResultDataWrapper, IComparable> TitleMemberAccessor { get; } =
            w => w.Title;

        protected static Func<ISearchResultDataWrapper, IComparable> CameraIdMemberAccessor { get; } =
            w => w.Item.FQID.ObjectId;

        /// <summary>
        /// Used only after all accessors tie.
        /// </summary>
        protected static Func<ISearchResultDataWrapper, IComparable> HashCodeMemberAccessor { get; } =
            w => w.GetHashCode();
    }
}
