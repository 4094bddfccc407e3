/*
 * Pairs a feed name with a count that can change later. Neither the name nor the count is checked,
 * so a null name is accepted.
 */
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <inheritdoc />
    internal class Feed : ILicenseFeed
    {
        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public int Count { get; set; }

        /// <inheritdoc />
        public Feed(string name, int count)
        {
            Name = name;
            Count = count;
        }
    }
}
