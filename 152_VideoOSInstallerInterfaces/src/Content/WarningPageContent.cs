namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Simple container for the contents of the WarningPage.
    /// </summary>
    public class WarningPageContent
    {
        /// <summary>
        /// Gets the heading of the warning.
        /// </summary>
        /// <value>The heading of the warning.</value>
        public string Heading { get; }

        /// <summary>
        /// Gets the details about the warning.
        /// </summary>
        /// <value>The details.</value>
        public ContentLinkText Details { get; }

        /// <summary>
        /// Gets the subheading of the subsection.
        /// </summary>
        /// <value>The subheading.</value>
        public string Subheading { get; }

        /// <summary>
        /// Gets the content of the subsection.
        /// </summary>
        /// <value>The subsection.</value>
        public ContentLinkText Subsection { get; }

        /// <summary>
        /// Gets the subscription rank. Lower values will be presented first in the installation wizard.
        /// </summary>
        public int Rank { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningPageContent"/> class.
        /// </summary>
        /// <param name="heading">The heading of the warning.</param>
        /// <param name="details">The details of the warning.</param>
        /// <param name="subheading">The subheading of the subsection.</param>
        /// <param name="subsection">The content of the subsection.</param>
        /// <param name="rank">The page rank. Lower values will be presented first in the installation wizard.</param>
        public WarningPageContent(string heading, ContentLinkText details, string subheading, ContentLinkText subsection, int rank)
        {
            // Details and Subsection may be null; nothing here requires them.
            Heading = heading;
            Details = details;
            Subheading = subheading;
            Subsection = subsection;
            Rank = rank;
        }
    }
}
