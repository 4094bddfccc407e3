using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf
{
	internal class PreviewImageViewerControl : Application.Data.ImageViewer.Wpf.ImageViewerControl, IPreviewViewImageViewerControl
	{
#pragma warning disable VCR0002 // Consider changing code so that registration happens in OnLoad
		/// <summary>
		/// Passed to the base constructor so that a preview tile never registers with the browse
		/// controller.
		/// </summary>
		private const bool REGISTER_IN_BROWSE_CONTROLLER = false;
#pragma warning restore VCR0002 // Consider changing code so that registration happens in OnLoad

		internal PreviewImageViewerControl(IWorkroom workroom, bool enableDigitalZoom, bool enableIpix)
			: base(workroom, enableDigitalZoom, enableIpix, REGISTER_IN_BROWSE_CONTROLLER)
		{
		}

		public void RegisterEvents()
		{
			// Does nothing when there is no inner viewer.
			if (_imageViewer != null)
			{
				// Each call adds another subscription, so calling this twice without
				// UnregisterEvents fires every listener twice per hover.
				_imageViewer.onMouseHover += new EventHandler(ImageViewer_onMouseHover);
				_imageViewer.onMouseLeave += new EventHandler(ImageViewer_onMouseLeave);
				_imageViewer.SetOnMouseHoverEventStatus(1);
				_imageViewer.SetOnMouseLeaveEventStatus(1);
			}
		}

		public void UnregisterEvents()
		{
			if (_imageViewer != null)
			{
				// Notifications are switched off before the handlers are removed, the reverse of
				// the order in RegisterEvents.
				_imageViewer.SetOnMouseHoverEventStatus(0);
				_imageViewer.SetOnMouseLeaveEventStatus(0);
				// A new delegate instance still unsubscribes, because delegates compare equal by
				// target and method.
				_imageViewer.onMouseHover -= new EventHandler(ImageViewer_onMouseHover);
				_imageViewer.onMouseLeave -= new EventHandler(ImageViewer_onMouseLeave);
			}
		}

		/// <summary>
		/// Event handler for lister for "mouse hover"
		/// </summary>
		public event EventHandler MouseHoverEvent;
		protected virtual void FireMouseHoverEvent(EventArgs e)
		{
			// Raising with no listeners does nothing.
			if (MouseHoverEvent != null) MouseHoverEvent(this, e);
		}

		/// <summary>
		/// Event handler for lister for  "mouse leave"
		/// </summary>
		public event EventHandler MouseLeaveEvent;
		protected virtual void FireMouseLeaveEvent(EventArgs e)
		{
			if (MouseLeaveEvent != null) MouseLeaveEvent(this, e);
		}

		/// <summary>
		/// Function called back from ImageViewerControl when a mouse hover event is generated
		/// </summary>
		void ImageViewer_onMouseHover(object sender, EventArgs e)
		{
			FireMouseHoverEvent(e);
		}

		/// <summary>
		/// Function called back from ImageViewerControl when a mouse leave event is generated
		/// </summary>
		void ImageViewer_onMouseLeave(object sender, EventArgs e)
		{
			FireMouseLeaveEvent(e);
		}
	}
}
