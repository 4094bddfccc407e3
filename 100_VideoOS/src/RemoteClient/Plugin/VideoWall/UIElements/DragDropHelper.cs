using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
	/// <summary>
	/// Helper class for extracting the draggable device Guids from the DragEventArgs.
	/// </summary>
	internal class DragDropHelper
	{
		/// <summary>
		/// Extract a List of Guids (Camera Device Ids) from the DragEventArgs
		/// </summary>
		/// <param name="e">DragEventArgs with the 'draggable' data.</param>
		/// <returns>List of Guids or null</returns>
		internal List<Guid> ExtractCameraIds(DragEventArgs e)
		{
			// Both formats are checked, so a drop carrying a single id string and a list yields
			// ids from both, in that order.
			List<Guid> ids = new List<Guid>();

			// if dragging a single camera, e.Data has a string representation of the
			// camera Guid.
			if (e.Data.GetDataPresent(typeof(string).FullName))
			{
				Guid cameraId;
				string data = e.Data.GetData(typeof(string).FullName) as string;
				// A string that is not a Guid is ignored rather than failing the drop.
				if (Guid.TryParse(data, out cameraId))
				{
					ids.Add(cameraId);
				}
			}
			// if dragging multiple cameras, e.Data has a List of the camera Guids.
			if (e.Data.GetDataPresent(typeof(DraggedDeviceIdList).FullName))
			{
				DraggedDeviceIdList idList 
					= e.Data.GetData(typeof(DraggedDeviceIdList).FullName) as DraggedDeviceIdList;
				if (idList != null)
				{
					ids.AddRange(idList);
				}
			}

			// An empty result is returned as null, so callers must test for null, not for Count ==
			// 0.
			if (ids.Count > 0)
				return ids;

			return null;
		}
		/// <summary>
		/// Extract a view Guid from the DragEventArgs
		/// </summary>
		/// <param name="e">DragEventArgs with the 'draggable' data.</param>
		/// <returns>Guid or Guid.Empty</returns>
		internal Guid ExtractViewId(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(Guid).FullName))
			{
				// Direct cast: data under the Guid format that is not a boxed Guid throws
				// InvalidCastException.
				return (Guid)e.Data.GetData(typeof(Guid).FullName);
			}
			return Guid.Empty;
		}
		/// <summary>
		/// Checks the DragEventArgs to detect whether it contains something draggable
		/// from the Controls panel.
		/// </summary>
		/// <param name="e">DragEventArgs with the 'draggable' data.</param>
		/// <returns></returns>
		internal bool DataContainsContentType(DragEventArgs e)
		{
			return e.Data.GetDataPresent(typeof(ContentTypeBase).FullName);
		}
		/// <summary>
		/// Checks the DragEventArgs to detect whether it contains data for more than
		/// 1 camera.
		/// </summary>
		/// <param name="e">DragEventArgs with the 'draggable' data.</param>
		/// <returns></returns>
		internal bool DataContainsMultipleCameras(DragEventArgs e)
		{
			bool retVal = false;
			if (e.Data.GetDataPresent(typeof(DraggedDeviceIdList).FullName))
			{
				DraggedDeviceIdList idList
					= e.Data.GetData(typeof(DraggedDeviceIdList).FullName) as DraggedDeviceIdList;
				// No null check here, unlike ExtractCameraIds; a list of exactly one camera counts
				// as not multiple.
				retVal = idList.Count > 1;
			}
			return retVal;
		}
	}
}
