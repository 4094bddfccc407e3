/*
 * Turns the bookmark tool option into typed properties backed by Wrapper's string values. The
 * prefix is passed through as text. The two time values are parsed as integers on read and written
 * back as invariant-culture text. Each setter writes the value first and then sets
 * Wrapper.IsDirty.
 */
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class ToolOptionBookmark : IConfigurationItem
    {
        /// <exclude/>
        public ToolOptionBookmark(ServerId serverId, ConfigurationItem toolOptionBookmark) : base(serverId, toolOptionBookmark)
        {
        }
        /// <exclude/>
        public ToolOptionBookmark(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public ToolOptionBookmark(FQID fqid) : base( fqid )
        {
        }
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string BookmarkIdPrefix
		{
		    get
		    {
				return Wrapper.GetPropertyValue("BookmarkIdPrefix");
			}
		    set
		    {
			    // No format or length check is made on the prefix before it is stored.
			    Wrapper.SetPropertyValue("BookmarkIdPrefix", value);
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int BookmarkPreTime
		{
		    get
		    {
				// Stored text that is missing, non-numeric or outside the int range reads as 0.
				// For example, "abc" and "3000000000" both give 0, so a stored 0 can't be told
				// apart from a failed parse.
				string value = Wrapper.GetPropertyValue("BookmarkPreTime");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    // InvariantCulture makes the stored digits independent of the current culture's
			    // number format. For example, 10 is stored as "10".
			    Wrapper.SetPropertyValue("BookmarkPreTime", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int BookmarkPostTime
		{
		    get
		    {
				// Uses the same parse-or-zero fallback as BookmarkPreTime.
				string value = Wrapper.GetPropertyValue("BookmarkPostTime");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("BookmarkPostTime", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}
    }
}
