using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
	/// <summary>
	/// This ItemPickerForm is used to present a list of possible video sources (cameras from ManagementClient that are not already configured as LPR video sources).
	/// <para>Use the <see cref="Items" /> property to get the selected item(s).</para>
	/// <para>Use the <see cref="AllChildren" /> property to get all children if the selected item is a hardware item.</para>
	/// </summary>
	public class VideoSourcePickerForm : ItemPickerForm
	{
		private HashSet<Guid> _knownVideoSources;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoSourcePickerForm"/> class.
		/// </summary>
		/// <param name="knownVideoSources">List over <see cref="VideoSourceItem"/> representing known video sources.</param>
		public VideoSourcePickerForm(Collection<Item> knownVideoSources)
			: base()
		{
			// Every known item must be a VideoSourceItem, otherwise the cast throws. Sources are
			// matched by their camera's ObjectId, and duplicates collapse in the set.
			_knownVideoSources = new HashSet<Guid>(new List<Item>(knownVideoSources).ConvertAll(item => ((VideoSourceItem)item).Config.CameraFQID.ObjectId).ToArray());

			IsItemVisibleEvent += VideoSourcePickerForm_IsItemVisibleEvent;
			KindFilter = Kind.Camera;
			ShowIcon = false;
			this.Text = Strings.CameraPickerCaption;
		}

		/// <summary>
		/// Fires when the form is closed.
		/// </summary>
		/// <param name="e">The EventArgs object that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			IsItemVisibleEvent -= VideoSourcePickerForm_IsItemVisibleEvent;
			base.OnClosed(e);
		}

		private void VideoSourcePickerForm_IsItemVisibleEvent(ItemPickerForm.IsItemVisibleEventArgs e)
		{
			// Hides cameras that are already configured. Folders and empty ids are excluded from
			// this match, so a folder node that shares an id is not hidden.
			if (_knownVideoSources.Contains(e.Item.FQID.ObjectId) && e.Item.FQID.FolderType == FolderType.No && e.Item.FQID.ObjectId != Guid.Empty)
			{
				e.Visible = false;
				return;
			}

			// Only items from servers of this type are filtered here; items from other servers
			// keep the picker's default visibility.
			if (e.Item.FQID.ServerId.ServerType == "XPE")
			{
				// Don't show cameras from servers with objects registered on the event server, as those objects will be shown.
				if (e.Item.FQID.Kind == Kind.Server && EnvironmentManager.Instance.CurrentSite.ServerId.Id != e.Item.FQID.ServerId.Id && e.Item.FQID.ParentId != e.Item.FQID.ServerId.Id)
				{
					try
					{
						List<VideoOS.Platform.Configuration.ServiceURIInfo> registeredServers = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService, e.Item.FQID.ServerId);

						// The server is shown only when it has no registered event server service,
						// since cameras from such servers appear through the event server objects
						// instead.
						e.Visible = (registeredServers.Count == 0);
					}
					catch (CommunicationDRARIVELException drarivelException)
					{
						// Do not show this camera as information about registered event servers is broken
						EnvironmentManager.Instance.Log(true, "LPR.VideoSourcePickerForm", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to get registered event server service {0}. Exception: {1}", e.Item.FQID.ServerId, drarivelException.Message));

						e.Visible = false;
					}
				}
				else
				{
					e.Visible = true;
				}
			}
		}
	}
}
