/*
 * Wraps the task that removes cameras. Camera paths and camera group paths are each stored in the
 * wrapper as one separator-joined string and shown to callers as a collection. Execute runs the
 * task by name and returns a new ServerTask.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Cameras task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveCamerasServerTask : ServerTask
	{
		internal RemoveCamerasServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveCameras</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveCameras", null));
		}

		///<summary>CameraPaths</summary>
		[SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public Collection<string> CameraPaths
		{
			get
			{
				// The stored string is converted on every read, and only the setter writes back,
				// so adding to the returned collection does not change the stored value; assign a
				// collection to the property instead.
				return VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CameraPaths"));
			}
			set
			{
				// The whole collection is joined into one string and replaces the previous value.
				Wrapper.SetPropertyValue("CameraPaths", VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiUtil.ToSeparatorString(value));
				Wrapper.IsDirty = true;
			}
		}

		///<summary>CameraGroupPaths</summary>
		[SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public Collection<string> CameraGroupPaths
		{
			get
			{
				// Converted afresh on each read, like CameraPaths; edits to the result must be
				// assigned back.
				return VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CameraGroupPaths"));
			}
			set
			{
				Wrapper.SetPropertyValue("CameraGroupPaths", VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiUtil.ToSeparatorString(value));
				Wrapper.IsDirty = true;
			}
		}

	} // End RemoveCamerasServerTask
} // End namespace
