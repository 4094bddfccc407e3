using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.Data.Export.Validation
{
    /// <summary>
    /// Holds data about a validation result
    /// </summary>
    public class ValidationResultData
    {
        /// <summary>
        /// Gets or sets the description (why this validation result) 
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResultData"/> class.
        /// </summary>
        /// <param name="description">The description.</param>
        public ValidationResultData(string description)
        {
            Description = description;
        }
    }
}
