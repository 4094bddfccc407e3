#region Using directives


#endregion 

namespace VideoOS.Common.Controls.Reporting
{
    /// <summary>
    /// Represents a bullet
    /// </summary>
    public class Bullet
    {
        #region Private fields

        /// <summary>
        /// Nested bullets under this one; the collection is created empty and is read-only as a
        /// property, so children are added to it rather than replaced.
        /// </summary>
        private BulletCollection _bullets = new BulletCollection();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bullets
        /// </summary>
        /// <value>The bullets.</value>
        public BulletCollection Bullets
        {
            get
            {
                return _bullets;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Bullet"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Bullet(string value)
        {
            Value = value;
        }
        #endregion
    }
}
