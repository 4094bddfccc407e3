/*
 * Decides whether two source specifiers name the same request when a state is being cancelled.
 * Specifiers with different Ids never match, and the constructor can switch off the secondary
 * identifiers check. Both arguments must be non-null, otherwise the methods throw.
 */
using System;
using System.Collections.Generic;


namespace VideoOS.Recorder
{
    /// <summary>
    /// Custom comparer used when setting a state to false.
    /// </summary>
    internal sealed class CancelStateSourceSpecifierComparer : IEqualityComparer<SourceSpecifier>
    {
        #region Private Fields

        /// <summary>
        /// Defaults to true, so the parameterless constructor also compares
        /// SecondarySourceIdentifiers.
        /// </summary>
        private bool useSecondarySourceIdentifiers = true;

        #endregion

        public CancelStateSourceSpecifierComparer()
        {
        }

        public CancelStateSourceSpecifierComparer(bool useSecondarySourceIdentifiers)
        {
            this.useSecondarySourceIdentifiers = useSecondarySourceIdentifiers;
        }

        public bool Equals(SourceSpecifier x, SourceSpecifier y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            if (y == null)
            {
                throw new ArgumentNullException("y");
            }

            if (x.Id != y.Id)
            {
                return false;
            }

            if (x.PrimarySourceId != y.PrimarySourceId)
            {
                return true;
            }

            if (!useSecondarySourceIdentifiers)
            {
                return true;
            }

            return x.SecondarySourceIdentifiers == y.SecondarySourceIdentifiers;
        }

        public int GetHashCode(SourceSpecifier obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // Hashing only Id stays consistent with Equals, which never returns true for differing
            // Ids.
            return obj.Id.GetHashCode();
        }
    }
}
