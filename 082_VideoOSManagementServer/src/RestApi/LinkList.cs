using System.Collections.ObjectModel;

using VideoOS.Platform.JsonHandling;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Wrapper for Json formatted links 
    /// </summary>
    internal class LinkList
    {
        /// <summary>
        /// Gets links
        /// </summary>
        public Collection<LinkValue> Links { get; } = new Collection<LinkValue>();

        /// <summary>
        /// Serialize to json formatted string.
        /// </summary>
        /// <returns>A string with the Json formatted error message.</returns>
        public string Serialize()
        {
            // Each link is written under its relation name, so two links with the same relation
            // produce duplicate JSON keys.
            JsonBuilder link = new JsonBuilder(false);

            for (var i = 0; i < Links.Count; i++)
            {
                LinkValue linkValue = Links[i];
                // The link JSON is appended as a raw value, not quoted as a string.
                link.AppendKeyValue(linkValue.Relation, linkValue.Serialize());
            }

            return link.ToJson();
        }
    }
}
