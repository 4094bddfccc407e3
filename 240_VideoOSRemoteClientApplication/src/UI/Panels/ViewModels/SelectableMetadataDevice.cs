using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Class that handles states of selected metadata devices.
    /// </summary>
    public class SelectableMetadataDevice : IComparable
    {
        /// <summary>
        /// Gets or sets the name of the metadata device to be displayed.
        /// </summary>
        /// <value>The name of the metadata device to be displayed.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the metadata device..
        /// </summary>
        /// <value>The metadata device.</value>
        public MetadataDevice MetadataDevice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Compares this instance to the another object.
        /// </summary>
        /// <param name="obj">Another object.</param>
        /// <returns>0 if the instances are equal, 1 or -1 otherwise.</returns>
        public int CompareTo(object obj)
        {
            // A null argument, or one of another type, returns -1, so this instance sorts before
            // it.
            SelectableMetadataDevice metadataObj = obj as SelectableMetadataDevice;
            if (metadataObj == null)
            {
                return -1;
            }

            // The comparison is culture-sensitive. Two entries with the same display name compare
            // as 0.
            return String.Compare(DisplayName, metadataObj.DisplayName, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashes the display name with the same culture-sensitive rules that Equals uses.
            if (DisplayName != null)
            {
                return StringComparer.CurrentCulture.GetHashCode(DisplayName);
            }

            return 0;
        }

        /// <summary>
        /// Comapares this instance with another one.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>0 if the instances are equal, 1 or -1 otherwise.</returns>
        public static int Compare(SelectableMetadataDevice left, SelectableMetadataDevice right)
        {
            // The same instance, or both null, compares equal. A null left operand sorts first.
            if (ReferenceEquals(left, right))
            {
                return 0;
            }

            if (left is null)
            {
                return -1;
            }

            return left.CompareTo(right);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <see langword="true" /> if the specified object  is equal to the current object; otherwise, <see langword="false" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality goes through CompareTo and so depends only on DisplayName. Two entries
            // named "Door" are equal even when they wrap different devices.
            SelectableMetadataDevice obj2 = obj as SelectableMetadataDevice;
            if (obj2 == null)
            {
                return false;
            }

            return CompareTo(obj2) == 0;
        }

        /// <summary>
        /// 'Equal' operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of 'Equal' operator.</returns>
        public static bool operator ==(SelectableMetadataDevice left, SelectableMetadataDevice right)
        {
            // Null equals only null. Otherwise this defers to Equals.
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// 'Not equal' operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of 'Not equal' operator.</returns>
        public static bool operator !=(SelectableMetadataDevice left, SelectableMetadataDevice right)
        {
            return !(left == right);
        }

        /// <summary>
        /// 'Less than' operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of 'Less tahn' operator.</returns>
        public static bool operator <(SelectableMetadataDevice left, SelectableMetadataDevice right)
        {
            // Goes through Compare so a null left operand does not throw.
            return Compare(left, right) < 0;
        }

        /// <summary>
        /// 'Greater than' operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of 'Greater tahn' operator.</returns>
        public static bool operator >(SelectableMetadataDevice left, SelectableMetadataDevice right)
        {
            return Compare(left, right) > 0;
        }
    }
}
