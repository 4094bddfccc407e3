namespace VideoOS.Common.Controls.Reporting
{
    #region Using directives

    using System.Collections.ObjectModel;

    #endregion

    /// <summary>
    /// Represents a collection of bullets
    /// </summary>
    public class BulletCollection : System.Collections.ObjectModel.Collection<Bullet>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BulletCollection"/> class.
        /// </summary>
        public BulletCollection()
        {
            // Every collection starts with the bullet character as its marker; callers may replace
            // it per collection.
            Marker = "•";
        }

        #region Properties

        /// <summary>
        /// Gets or sets the marker.
        /// </summary>
        /// <value>The marker.</value>
        public string Marker { get; set; }

        #endregion
    }
}
