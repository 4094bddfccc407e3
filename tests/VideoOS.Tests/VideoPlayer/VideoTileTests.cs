/*
 * Tests player logic that needs no live video. ToolkitWrapper runs a source's life through
 * operation objects and reports it by SourceStateChanged. PtzModel routes center and rectangle
 * gestures according to its Mode. DigitalZoomModel keeps both the area it was asked for and the
 * area it actually shows, and moves in steps. ImageOverlayModel splits overlays by placement. The
 * private Models class wires the zoom model to the feed model, so setting ImageInfo on the feed
 * changes what the zoom model reports.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit;
using Xunit;

namespace VideoOS.Tests.VideoPlayer
{
	public class VideoTileTests
	{
		/// <summary>
		/// The server address is port 1 on the loopback address, and the test expects the
		/// connection to it to fail.
		/// </summary>
		private const string SourceXml =
			"<toolkit type=\"source\"><provider>is</provider><config><server_uri>http://127.0.0.1:1/</server_uri>" +
			"<device_id>0C5C3E5F-54D4-4B5A-9B1E-3A1B2C3D4E5F</device_id></config></toolkit>";

		[Fact]
		public void ASourceOverTheRendererStandInFailsToConnectAndRendersNothing()
		{
			var wrapper = new ToolkitWrapper();
			var states = new List<SourceStateEventArgs>();
			int frames = 0;
			wrapper.SourceStateChanged += (sender, e) => states.Add(e);
			wrapper.RenderedDataAvailable += (sender, e) => frames++;
			var configuration = new XmlDocument();
			configuration.LoadXml(SourceXml);
			Guid source = Guid.NewGuid();

			// Add, Connect and DoLive run in this order; only the failed connect raises a state
			// event, and live play delivers no frame.
			wrapper.ExecuteSourceOperation(new AddSourceOperation(source, configuration, null, null));
			wrapper.ExecuteSourceOperation(new ConnectSourceOperation(source));
			wrapper.ExecuteSourceOperation(new DoLiveSourceOperation(source, 25));

			var state = Assert.Single(states);
			Assert.Equal(source, state.SourceId);
			Assert.Equal(ConnectionStateState.ConnectionFailed, state.ConnectionState.State);
			Assert.Equal(0, frames);
			// With no frame rendered there is no current image, and the digital zoom position is
			// an empty string instead of null.
			Assert.Null(wrapper.GetCurrentImage(source));
			Assert.Equal(string.Empty, wrapper.GetDigitalZoomAbsolutePosition(source));

			wrapper.ExecuteSourceOperation(new DisconnectSourceOperation(source));
			wrapper.ExecuteSourceOperation(new RemoveSourceOperation(source));
			// Once removed, the source's operations are ignored.
			wrapper.ExecuteSourceOperation(new MoveNextSourceOperation(source));
			Assert.Null(wrapper.GetCurrentImage(source));
			wrapper.Close();
		}

		[Fact]
		public void ASourceConfigurationThatIsNoXmlEndsInConnectionFailed()
		{
			var wrapper = new ToolkitWrapper();
			var states = new List<SourceStateEventArgs>();
			wrapper.SourceStateChanged += (sender, e) => states.Add(e);
			Guid source = Guid.NewGuid();

			// An XmlDocument with no root element is accepted when the source is added, and the
			// failure only shows as ConnectionFailed when it connects.
			wrapper.ExecuteSourceOperation(new AddSourceOperation(source, new XmlDocument(), null, null));
			wrapper.ExecuteSourceOperation(new ConnectSourceOperation(source));

			Assert.Equal(ConnectionStateState.ConnectionFailed, Assert.Single(states).ConnectionState.State);
			wrapper.Close();
		}

		[Fact]
		public void PtzOperationsGoByModeToTheCameraTheDigitalZoomOrThePanoramicLens()
		{
			var model = new Models();
			var centers = new List<Point>();
			var lensPoints = new List<Point>();
			model.PtzModel.CenterOperationPerformed += (sender, e) => centers.Add(e.Point);
			model.PanoramicLensModel.MoveRelativePointOperationPerformed += (sender, e) => lensPoints.Add(e.Point);

			// In the default mode a center gesture raises no CenterOperationPerformed.
			model.PtzModel.HandleCenterOperation(new Point(0.5, 0.5));
			Assert.Empty(centers);

			model.PtzModel.Mode = PtzMode.ManualCenter;
			model.PtzModel.HandleCenterOperation(new Point(0.25, 0.75));
			Assert.Equal(new Point(0.25, 0.75), Assert.Single(centers));

			// PanoramicCenter mode sends the point to the lens model's
			// MoveRelativePointOperationPerformed instead of the camera center event.
			model.PtzModel.Mode = PtzMode.PanoramicCenter;
			model.PtzModel.HandleCenterOperation(new Point(0.1, 0.2));
			Assert.Equal(new Point(0.1, 0.2), Assert.Single(lensPoints));

			model.PtzModel.Mode = PtzMode.DigitalZoomRectangle;
			// Rectangles use image-relative coordinates from 0 to 1. In DigitalZoomRectangle mode
			// the rectangle becomes the zoom rectangle, and the center count stays at one, so no
			// center event is raised.
			model.PtzModel.HandleRectagleOperation(new Rect(0.25, 0.25, 0.5, 0.5));
			Assert.Equal(new Rect(0.25, 0.25, 0.5, 0.5), model.DigitalZoomModel.ZoomRectangle);
			Assert.Single(centers);
		}

		[Fact]
		public void TheShownZoomAreaIsWidenedToTheWindowsAspectRatioAroundTheAskedOne()
		{
			var model = new Models();
			// The image size, the viewport and the window are all 800 by 600, so the window's
			// aspect ratio is 4:3.
			model.VideoFeedModel.ImageInfo = Image(new Int32Rect(0, 0, 800, 600), new System.Drawing.Size(800, 600));

			// A square area of a 4:3 image shown in a 4:3 window is widened to 4:3 around its center.
			model.DigitalZoomModel.ZoomRectangle = new Rect(0.25, 0.25, 0.5, 0.5);
			Rect actual = model.DigitalZoomModel.ActualZoomRectangle;
			// In pixels the 0.5 by 0.5 area is 400 by 300, already 4:3, so its size comes out
			// unchanged.
			Assert.Equal(0.5, actual.Width, 6);
			Assert.Equal(0.5, actual.Height, 6);

			// This area is 0.2 by 0.5, or 160 by 300 pixels. At a height of 300, a 4:3 shape needs
			// a width of 400, which is 0.5. Centered on x 0.5, that gives X 0.25.
			model.DigitalZoomModel.ZoomRectangle = new Rect(0.4, 0.25, 0.2, 0.5);
			actual = model.DigitalZoomModel.ActualZoomRectangle;
			Assert.Equal(0.5, actual.Height, 6);
			Assert.Equal(0.5, actual.Width, 6);
			Assert.Equal(0.25, actual.X, 6);

			// A new window size widens it again.
			model.VideoFeedModel.ImageInfo = Image(new Int32Rect(200, 0, 800, 600), new System.Drawing.Size(1200, 600));
			actual = model.DigitalZoomModel.ActualZoomRectangle;
			// The shown width times 800, over the shown height times 600, gives the shown area's
			// pixel aspect ratio, which now follows the window's 2.
			Assert.Equal(2, actual.Width * 800 / (actual.Height * 600), 6);
		}

		[Fact]
		public void DigitalZoomStepsPanInsideTheImageAndZoomingOutToTheWholeImageEndsTheZoom()
		{
			var model = new Models();
			// With no zoom, ZoomRectangle is Rect.Empty and a pan step leaves it that way.
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.Left);
			Assert.Equal(Rect.Empty, model.DigitalZoomModel.ZoomRectangle);

			// One In step shrinks the whole image to 0.8 wide, kept centered, so X is 0.1.
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.In);
			Rect zoomed = model.DigitalZoomModel.ZoomRectangle;
			Assert.Equal(0.8, zoomed.Width, 6);
			Assert.Equal(0.1, zoomed.X, 6);

			// Panning is clamped at the image edge, so the top-left corner stops at (0, 0).
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.UpLeft);
			Assert.Equal(new Point(0, 0), model.DigitalZoomModel.ZoomRectangle.TopLeft);
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.Right);
			// One step right from X 0 reaches 0.2, which is also the largest X a 0.8-wide area can
			// have.
			Assert.Equal(0.2, model.DigitalZoomModel.ZoomRectangle.X, 6);

			// Stepping out from 0.8 gives back the whole image, and that is stored as Rect.Empty,
			// meaning no zoom.
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.Out);
			Assert.Equal(Rect.Empty, model.DigitalZoomModel.ZoomRectangle);

			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.In);
			// Home also clears the zoom back to Rect.Empty.
			model.DigitalZoomModel.DigitalZoomMove(PtzMoveAction.Home);
			Assert.Equal(Rect.Empty, model.DigitalZoomModel.ZoomRectangle);
		}

		[Fact]
		public void AnOverlayMovesBetweenTheZoomingAndTheFixedOverlaysWithItsPlacementAndAnUnknownOneIsRefused()
		{
			var model = new ImageOverlayModel();
			using (var image = new System.Drawing.Bitmap(4, 4))
			{
				// Default render parameters put the overlay among those that follow the digital
				// zoom.
				Guid id = model.AddImageOverlay(image, new ImageOverlayRenderParameters());
				Assert.Single(model.ImageOverlaysFollowDigitalZoom);

				// A null image together with a new placement moves the overlay to the fixed list
				// and keeps its existing bitmap.
				Assert.True(model.UpdateImageOverlay(id, null, new ImageOverlayRenderParameters { Placement = OverlayPlacement.FollowWindow }));
				Assert.Empty(model.ImageOverlaysFollowDigitalZoom);
				Assert.Same(image, Assert.Single(model.ImageOverlaysFixed).OverlayImage);

				// An id that was never added gives false, and nothing is changed.
				Assert.False(model.UpdateImageOverlay(Guid.NewGuid(), image, null));
				model.RemoveImageOverlay(id);
				Assert.Empty(model.ImageOverlaysFixed);
			}
		}

		/// <summary>
		/// The parts of the player's MainModel that these rules use, joined as MainModel joins them
		/// (its behaviour model holds a WPF type, which Mono has not).
		/// </summary>
		private sealed class Models
		{
			/// <summary>
			/// Both fields are created first, because the constructor passes them to the zoom and
			/// PTZ models.
			/// </summary>
			public readonly VideoFeedModel VideoFeedModel = new VideoFeedModel();
			public readonly PanoramicLensModel PanoramicLensModel = new PanoramicLensModel();
			public readonly DigitalZoomModel DigitalZoomModel;
			public readonly PtzModel PtzModel;

			/// <summary>
			/// The zoom model takes the feed model, and the PTZ model takes the zoom and lens
			/// models. Routing and aspect-ratio results therefore depend on these exact instances.
			/// </summary>
			public Models()
			{
				DigitalZoomModel = new DigitalZoomModel(VideoFeedModel);
				PtzModel = new PtzModel(DigitalZoomModel, PanoramicLensModel);
			}
		}

		/// <summary>
		/// Builds an ImageInfo whose image size equals the viewport's size, with the given window
		/// size. The other arguments are fixed values these tests never check.
		/// </summary>
		private static ImageInfo Image(Int32Rect viewport, System.Drawing.Size window)
		{
			return new ImageInfo(0, true, false, false, DateTime.UtcNow, DateTime.UtcNow, DateTime.UtcNow, new System.Drawing.Size(viewport.Width, viewport.Height),
				window, viewport, ImageAvailabilityStatus.Available, HardwareAcceleration.None, "H264", Rect.Empty);
		}
	}
}
