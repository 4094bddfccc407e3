/*
 * Finds the camera id an item refers to. A camera item yields its own ObjectId. Otherwise the
 * item's properties are searched for "CurrentCameraId" and then "CameraId". A null item, an empty
 * property set or unparsable text gives Guid.Empty.
 */
using System;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.Common
{
    public class GlobalHelperFunctions
    {
		/// <summary>
		/// Returns Guid.Empty if not able to determine Camera Guid of FQID
		/// </summary>
		public static Guid GetRelatedCameraGuid(Item _viewItemInstance)
        {
			Guid relatedCameraGuid = Guid.Empty;

			if (_viewItemInstance != null && _viewItemInstance.FQID != null && _viewItemInstance.FQID.Kind == VideoOS.Platform.Kind.Camera)
			{
				relatedCameraGuid = _viewItemInstance.FQID.ObjectId;
			}
			else if (_viewItemInstance != null && _viewItemInstance.Properties != null && _viewItemInstance.Properties.Any())
			{
				string CameraId_KeyName = "CurrentCameraId";

				// CurrentCameraId takes precedence; CameraId is read only when that key is absent,
				// so {CurrentCameraId:"abc", CameraId: a valid GUID} returns Guid.Empty.
				if (_viewItemInstance.Properties.ContainsKey(CameraId_KeyName))
				{
					if (!Guid.TryParse(_viewItemInstance.Properties[CameraId_KeyName], out relatedCameraGuid))
						relatedCameraGuid = Guid.Empty;
				}
				else
				{
					CameraId_KeyName = "CameraId";

					if (_viewItemInstance.Properties.ContainsKey(CameraId_KeyName))
					{
						if (!Guid.TryParse(_viewItemInstance.Properties[CameraId_KeyName], out relatedCameraGuid))
							relatedCameraGuid = Guid.Empty;
					}
				}
			}

			return relatedCameraGuid;
		}
	}
}
