using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Container for X509 certificate search criteria. This is used to keep track of certificate searching criterias.
    /// </summary>
    public class CertificateSearchCriteria : IComparable<CertificateSearchCriteria>
    {
        // Implement value equality using IComparable<T> - https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/how-to-define-value-equality-for-a-type

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Null is never equal, which agrees with Compare ranking null below any instance.
            if (obj == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required, so an instance is never equal to an instance of a
            // derived type.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // Equality follows Compare, so subject and issuer names match case-insensitively.
            return Compare(this, (CertificateSearchCriteria)obj) == 0;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // I opt in for calculating on case insensitive strings - this may not be such a good idea. 
            return (((((int)FindType * 397)
                      ^ (FindValue != null ? FindValue.ToUpperInvariant().GetHashCode() : 0)) * 397)
                    ^ (int)StoreLocation) * 397
                    ^ (int)StoreName;
        }

        /// <summary>
        /// Creates an instance of the comparison criteria initialized from the CertificateSelection instance.
        /// </summary>
        /// <param name="selection">the selection instance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="selection"/> is null.</exception>
        public CertificateSearchCriteria(CertificateSelection selection)
        {
            // Enabled is not copied; the criteria describe only where and how to search.
            if (selection == null)
                throw new ArgumentNullException("selection");

            FindType = selection.FindType;
            FindValue = selection.FindValue;
            StoreLocation = selection.StoreLocation;
            StoreName = selection.StoreName;
        }

        /// <summary>Initializes a new instance of the <see cref="CertificateSearchCriteria"/> class.</summary>
        /// <param name="findType">Type of the find.</param>
        /// <param name="findValue">The find value.</param>
        /// <param name="storeLocation">The store location.</param>
        /// <param name="storeName">Name of the store.</param>
        public CertificateSearchCriteria(X509FindType findType, string findValue, StoreLocation storeLocation, StoreName storeName)
        {
            FindType = findType;
            FindValue = findValue;
            StoreLocation = storeLocation;
            StoreName = storeName;
        }

        /// <summary>Gets the type of the find.</summary>
        /// <value>The type of the find.</value>
        public X509FindType FindType { get; }

        /// <summary>Gets the find value.</summary>
        /// <value>The find value.</value>
        public string FindValue { get; }

        /// <summary>Gets the store location.</summary>
        /// <value>The store location.</value>
        public StoreLocation StoreLocation { get; }

        /// <summary>Gets the name of the store.</summary>
        /// <value>The name of the store.</value>
        public StoreName StoreName { get; }

        /// <summary>
        /// Compares a search criteria to this
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(CertificateSearchCriteria other)
        {
            return Compare(this, other);
        }

        /// <summary>
        /// Subject and issuer names are compared ignoring case; all other find values, such as
        /// thumbprints, are compared exactly.
        /// </summary>
        private bool IsCaseSensitive
        {
            get
            {
                switch (FindType)
                {
                    case X509FindType.FindBySubjectName:
                    case X509FindType.FindBySubjectDistinguishedName:
                    case X509FindType.FindByIssuerName:
                    case X509FindType.FindByIssuerDistinguishedName:
                        return false;
                    default:
                        return true;
                }
            }
        }

        private static int Compare(CertificateSearchCriteria a, CertificateSearchCriteria b)
        {
            // Also covers both being null, so two null criteria compare equal.
            if (object.ReferenceEquals(a, b)) return 0;
            if (b == null) return 1; // everything is greater than null
            if (a == null) return -1; // null is less than anything else.

            // Ordering is by find type first, then find value, store location and store name.
            int compareFindType = a.FindType.CompareTo(b.FindType);
            if (compareFindType != 0)
            {
                return compareFindType;
            }
            // The case rule comes from the left operand alone; once find types are equal it is the
            // same for both sides.
            int compareFindValue = String.Compare(a.FindValue, b.FindValue, a.IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (compareFindValue != 0)
            {
                return compareFindValue;
            }
            int compareStoreLocation = a.StoreLocation.CompareTo(b.StoreLocation);
            if (compareStoreLocation != 0)
            {
                return compareStoreLocation;
            }
            return a.StoreName.CompareTo(b.StoreName);
        }

        /// <summary>
        /// Converts instance of <see cref="CertificateSearchCriteria"/> to <see cref="CertificateSelection"/>.
        /// </summary>
        public CertificateSelection ToCertificateSelection(bool enabled)
        {
            // Unlike the selection constructor, this conversion carries StoreName, so the result
            // keeps the store it was searched in.
            return new CertificateSelection {Enabled = enabled, FindType= FindType, FindValue = FindValue, StoreLocation = StoreLocation,StoreName = StoreName};
        }

        // https://docs.microsoft.com/en-us/dotnet/csharp/programming-guide/statements-expressions-operators/how-to-define-value-equality-for-a-type


        /// <summary>
        /// Is equals operator for CertificateSearchCriteria instances.
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator ==(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            // Goes through Compare, which handles nulls, so the operator never recurses into
            // itself.
            return Compare(leftHandSideComparisonItem, rightHandSideComparisonItem) == 0;
        }

        /// <summary>
        /// Is not equals operator for CertificateSearchCriteria instances.
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator !=(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            return !(leftHandSideComparisonItem == rightHandSideComparisonItem);
        }

        /// <summary>
        /// Operator &lt;
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator <(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            return Compare(leftHandSideComparisonItem, rightHandSideComparisonItem) < 0;
        }

        /// <summary>
        /// Operator &lt;=
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator <=(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            return Compare(leftHandSideComparisonItem, rightHandSideComparisonItem) <= 0;
        }

        /// <summary>
        /// Operator &gt;
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator >(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            return Compare(leftHandSideComparisonItem, rightHandSideComparisonItem) > 0;
        }

        /// <summary>
        /// Operator &gt;=
        /// </summary>
        /// <param name="leftHandSideComparisonItem"></param>
        /// <param name="rightHandSideComparisonItem"></param>
        /// <returns></returns>
        public static bool operator >=(CertificateSearchCriteria leftHandSideComparisonItem, CertificateSearchCriteria rightHandSideComparisonItem)
        {
            return Compare(leftHandSideComparisonItem, rightHandSideComparisonItem) >= 0;
        }
    }

}
