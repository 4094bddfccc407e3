using System;
using System.Text;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Specifier of state source.
    /// </summary>
    internal sealed class SourceSpecifier
    {
        #region Private fields

        private Guid id;
        private Guid? primarySourceId;
        private SourceIdList secondarySourceIdentifiers = new SourceIdList();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets id.
        /// </summary>
        public Guid Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets or sets primary source id.
        /// </summary>
        public Guid? PrimarySourceId
        {
            get { return this.primarySourceId; }
            set { this.primarySourceId = value; }
        }

        /// <summary>
        /// Gets secondary source identifiers.
        /// </summary>
        public SourceIdList SecondarySourceIdentifiers
        {
            get { return this.secondarySourceIdentifiers; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Id.</param>
        public SourceSpecifier(Guid id)
        {
            this.id = id;
        }

        /// <summary>
        /// Equality is value based: same id, same primary source id and same secondary identifiers,
        /// compared in that order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj || this.GetType() != obj.GetType())
                return false;

            SourceSpecifier objToCompare = (SourceSpecifier)obj;
            return (this == objToCompare);
        }

        /// <summary>
        /// Equal to operator.
        /// </summary>
        /// <param name="leftValue">Value on left side.</param>
        /// <param name="rightValue">Value on right side.</param>
        /// <returns>True if values are equal.</returns>
        public static bool operator== (SourceSpecifier leftValue, SourceSpecifier rightValue)
        {
            // Two nulls are equal; one null against a non-null is not, and the casts to object
            // keep this from recursing into the operator.
            if ((object)leftValue == null || (object)rightValue == null)
                return (object)leftValue == (object)rightValue;

            if (leftValue.Id != rightValue.Id)
                return false;
            if (leftValue.PrimarySourceId != rightValue.primarySourceId)
                return false;
            // Uses the SourceIdList operator, so the lists compare by content, not by reference.
            if (leftValue.SecondarySourceIdentifiers != rightValue.SecondarySourceIdentifiers)
                return false;

            return true;
        }

        /// <summary>
        /// Different than operator.
        /// </summary>
        /// <param name="leftValue">Value on left side.</param>
        /// <param name="rightValue">Value on right side.</param>
        /// <returns>True if left and right value are different.</returns>
        public static bool operator!= (SourceSpecifier leftValue, SourceSpecifier rightValue)
        {
            return !(leftValue == rightValue);
        }

        /// <summary>
        /// Hashes only the id, which is consistent with equality because equal specifiers always
        /// share an id.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append(id.ToString());
            sb.Append(";");
            // A null primary id prints as "<NULL>" so it stays distinguishable from an empty
            // value.
            sb.Append(primarySourceId == null ? "<NULL>" : primarySourceId.ToString());
            sb.Append(";");
            sb.Append(secondarySourceIdentifiers.ToString());
            sb.Append("}");
            return sb.ToString();
        }
        #endregion
    }
}
