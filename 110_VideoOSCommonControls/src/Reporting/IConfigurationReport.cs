namespace VideoOS.Common.Controls.Reporting
{
    /// <summary>
    /// IConfigurationReport interface
    /// </summary>
    public interface IConfigurationReport
    {
        /// <summary>
        /// Gets or sets a value indicating whether to exclude personal data.
        /// </summary>
        /// <value><c>true</c> if exclude personal data, otherwise <c>false</c>.</value>
        bool ExcludePersonalData { get; set; }

        /// <summary>
        /// Adds the bullet collection.
        /// </summary>
        /// <param name="bullets">The bullets.</param>
        void AddBulletCollection(BulletCollection bullets);

        /// <summary>
        /// Adds the heading1.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddHeading1(string name);

        /// <summary>
        /// Adds the heading2.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddHeading2(string name);

        /// <summary>
        /// Adds the subsection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tocEntry">if set to <c>true</c> [toc entry].</param>
        void AddSubsection(string name, bool tocEntry);

        /// <summary>
        /// Adds the table.
        /// </summary>
        /// <param name="table">The table.</param>
        void AddTable(ReportTableBase table);

        /// <summary>
        /// Adds the text.
        /// </summary>
        /// <param name="text">The text.</param>
        void AddText(string text);
    }
}
