/*
 * Exposes the hotspot camera, which is null when there is none, and an event for its changes; the
 * derived interfaces add the update methods.
 */
using System;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.HotspotController
{
	public interface IHotspotController
	{
		[CanBeNull]
		Camera HotspotCamera { get; }

		event EventHandler HotspotCameraChangedEvent;
	}
}
