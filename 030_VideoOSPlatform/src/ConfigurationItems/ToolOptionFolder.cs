/*
 * Lists the tool option items under the tool option folder and picks the wrapper class for each
 * child from a GUID found in the child's path. That GUID is compared with four static values to
 * choose among the recording server, server log, bookmark and privacy setting wrappers. Children
 * whose GUID matches none of the four are skipped. The parameterless constructor targets the
 * master site's server at the folder's fixed path.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class ToolOptionFolder : IConfigurationItem
    {
        /// <exclude/>
        public ToolOptionFolder(ServerId serverId, ConfigurationItem toolOptionFolder) : base(serverId, toolOptionFolder)
        {
        }
        /// <exclude/>
        public ToolOptionFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public ToolOptionFolder(FQID fqid) : base( fqid )
        {
        }
		/// <exclude/>
        public ToolOptionFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/ToolOptionFolder")
		{
		}
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <exclude/>
        public ICollection<IConfigurationItem> ToolOptions
        {
		    get
		    {
			    ConfigurationItem[] configurationItems = Wrapper.Children();
			    List<IConfigurationItem> items = new List<IConfigurationItem>();
			    foreach (ConfigurationItem item in configurationItems)
			   	{
			   		// Splitting on both brackets puts the text inside the first pair at index 1;
			   		// for example, "X[abc]Y" splits into "X", "abc" and "Y". A path with no
			   		// bracket throws IndexOutOfRangeException at splits[1]. Text that is not a
			   		// GUID makes the Guid constructor throw FormatException, which ends the whole
			   		// read.
			   		string[] splits = item.Path.Split(new char[]{ '[', ']' });
			   		Guid typeId = new Guid(splits[1]);
			   		// These are separate if statements rather than else-ifs. Because the four
			   		// GUIDs differ, each child still adds at most one item.
			   		if (typeId == RecordingServerToolOptionId)
			   		{
			   			items.Add(new ToolOptionRecordingServer(ServerId, item));
		   			}
			   		if (typeId == ServerLogToolOptionId)
			   		{
			   			items.Add(new ToolOptionServerLog(ServerId, item));
		   			}
			   		if (typeId == BookmarkToolOptionId)
			   		{
			   			items.Add(new ToolOptionBookmark(ServerId, item));
		   			}
			   		if (typeId == PrivacySettingsToolOptionId)
			   		{
			   			items.Add(new ToolOptionPrivacySetting(ServerId, item));
		   			}
	   			}
				return items;
			}
		}

		/// <summary>
		/// Internal, so other classes in the assembly can compare against the same type GUIDs.
		/// </summary>
		internal static Guid RecordingServerToolOptionId = new Guid("F88BEA98-FD49-406B-A504-C2D2EE7E01DE");
		internal static Guid ServerLogToolOptionId = new Guid("1B6516E0-D257-4EF6-B642-E50C650DEBBB");
		internal static Guid BookmarkToolOptionId = new Guid("CEA9E61B-55E9-4231-BC92-D7266A66B880");
		internal static Guid PrivacySettingsToolOptionId = new Guid("A36B973E-EB89-4CD9-8F44-5628C1E7F032");
    }
}
