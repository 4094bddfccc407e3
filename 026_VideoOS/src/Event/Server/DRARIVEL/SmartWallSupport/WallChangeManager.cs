/*
 * Translates wall, monitor and view changes into "Control.VideoWallIndication" messages sent
 * through the environment manager. Each notification writes a trace line, builds an FQID for the
 * affected item on the master site's server, and sends VideoWallIndicationData with an ADDED,
 * DELETED or UPDATED action. Only view updates carry item details, and the names passed in are
 * used for tracing only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport
{
	
	public class WallChangeManager
	{
		private WallManager _wallManager;

		public WallChangeManager(WallManager wallManager)
		{
			_wallManager = wallManager;
		}

		public void Init()
		{
		}

		public void Close()
		{
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void WallAdded(Guid wallId, string name)
		{
			Trace.WriteLine("WallAdded:" + wallId + ", name" + name);
			VideoWallIndicationData data = new VideoWallIndicationData("ADDED", BuildWallFQID(wallId), null);
			SendSmartWallIndication(data);
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void WallDeleted(Guid wallId, string name)
		{
			Trace.WriteLine("WallDeleted:" + wallId + ", name" + name);
			VideoWallIndicationData data = new VideoWallIndicationData("DELETED", BuildWallFQID(wallId), null);
			SendSmartWallIndication(data);
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void WallUpdated(Guid wallId, string name)
		{
			Trace.WriteLine("WallUpdated:" + wallId + ", name" + name);
			VideoWallIndicationData data = new VideoWallIndicationData("UPDATED", BuildWallFQID(wallId), null);
			SendSmartWallIndication(data);
		}

		public void MonitorDeleted(Guid wallId, Guid monitorId, string name)
		{
            Trace.WriteLine("MonitorDeleted:" + monitorId + ", name" + name);
			VideoWallIndicationData data = new VideoWallIndicationData("DELETED", BuildMonitorFQID(wallId, monitorId), null);
			SendSmartWallIndication(data);
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void MonitorAdded(Guid wallId, Guid monitorId, string name)
		{
			Trace.WriteLine("MonitorAdded:" + monitorId + ", name" + name);
			VideoWallIndicationData data = new VideoWallIndicationData("ADDED", BuildMonitorFQID(wallId, monitorId), null);
			SendSmartWallIndication(data);
		}

		/// <summary>
		/// A rename is sent as a plain UPDATED with no names attached; the old and new names appear
		/// only in the trace.
		/// </summary>
		public void MonitorRenamed(Guid wallId, Guid monitorId, string oldName, string newName)
		{
			Trace.WriteLine("MonitorRenamed:" + monitorId + ", oldName" + oldName + ", newName" + newName);
			VideoWallIndicationData data = new VideoWallIndicationData("UPDATED", BuildMonitorFQID(wallId, monitorId), null);
			SendSmartWallIndication(data);
		}

		/// <summary>
		/// A null view is traced and nothing is sent.
		/// </summary>
		public void UpdateFromView(Guid monitorId, View view)
		{
			Trace.WriteLine("UpdateFromView:" + monitorId + ", view=" + (view != null? view.DisplayName: null));
			if (view != null)
			{
				Trace.WriteLine("   View items = " + view.ViewItems.Count.ToString(CultureInfo.InvariantCulture));
				// Each view item gets one entry, matched by index to its rectangle in the layout's
				// ViewLayoutArray.
				ViewItemInformation[] newViewInfo = new ViewItemInformation[view.ViewItems.Count];
				for (int i = 0; i < view.ViewItems.Count; i++)
				{
					ViewItemBase vi = view.ViewItems[i] as ViewItemBase;
					// An item that is not a ViewItemBase aborts the whole update with this
					// exception, so nothing is sent for the monitor.
					if (vi == null)
						throw new ArgumentNullException("view");

					Dictionary<string, string> d = new Dictionary<string, string>();
					Dictionary<string, string> d2 = new Dictionary<string, string>();
					SmartClientCopies.AnyViewItem temp = vi as SmartClientCopies.AnyViewItem;
					// A ViewItemBase that is not an AnyViewItem leaves its slot null in the array
					// that is sent.
					if (temp != null)
					{
						// Properties and attributes are copied into separate dictionaries; a
						// repeated key keeps its last value.
						foreach (string key in temp.GetPropertyKeys())
						{
							d[key] = temp.GetProperty(key);
						}
						foreach (string key in temp.GetAttributeKeys())
						{
							d2[key] = temp.GetAttribute(key);
						}
						ViewItemInformation vi2 = new ViewItemInformation(view.ViewLayout.ViewLayoutArray[i], temp.ViewType, d, d2);
						newViewInfo[i] = vi2;
					}
				}
				// The view FQID uses the monitor as parent and the view id as object id.
				VideoWallIndicationData data = new VideoWallIndicationData("UPDATED", BuildViewFQID(monitorId, view.Id), newViewInfo);
				SendSmartWallIndication(data);
			}
		}

        /// <summary>
        /// The wall is the top-level item, with an empty parent, folder type No and kind SmartWall.
        /// </summary>
        private static FQID BuildWallFQID(Guid wallId)
        {
            FQID temp = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, wallId, FolderType.No, Kind.SmartWall);
            return temp;
        }

        /// <summary>
        /// A monitor is parented by its wall, under a user-defined folder.
        /// </summary>
        private static FQID BuildMonitorFQID(Guid wallId, Guid monitorId)
		{
			FQID temp = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, wallId, monitorId, FolderType.UserDefined, Kind.SmartWallMonitor);
			return temp;
		}

		private static FQID BuildViewFQID(Guid monitorId, Guid viewId)
		{
			FQID temp = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, monitorId, viewId, FolderType.UserDefined, Kind.View);
			return temp;
		}

        /// <summary>
        /// Every indication from this class goes out under this single message id.
        /// </summary>
        private static void SendSmartWallIndication(VideoWallIndicationData data)
        {
            EnvironmentManager.Instance.SendMessage(new Message("Control.VideoWallIndication", data));
        }
	}
}
