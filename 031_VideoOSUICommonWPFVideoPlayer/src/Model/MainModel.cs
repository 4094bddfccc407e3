/*
 * Builds the player's sub-models in a set order because some take others in their constructors:
 * DigitalZoomModel gets VideoFeedModel, and PtzModel gets DigitalZoomModel and PanoramicLensModel
 * so it can route operations to them. The properties are get-only, so these instances last as long
 * as the MainModel, and handlers attached to them stay attached.
 */
namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// The state of one video player, shared by its video source and its controls (it is their
    /// DataContext). Each part raises a Changed event when a value changes.
    /// </summary>
    public class MainModel
    {
        public MainModel()
        {
            VideoFeedModel = new VideoFeedModel();
            DigitalZoomModel = new DigitalZoomModel(VideoFeedModel);
            PanoramicLensModel = new PanoramicLensModel();
            // PtzModel receives the same instances exposed below, so zoom and lens changes it
            // makes are seen by anyone watching DigitalZoomModel or PanoramicLensModel.
            PtzModel = new PtzModel(DigitalZoomModel, PanoramicLensModel);
            BehaviourModel = new BehaviourModel();
            StateTextModel = new StateTextModel();
            ImageOverlayModel = new ImageOverlayModel();
            ShapesOverlayModel = new ShapesOverlayModel();
            FrameworkElementsOverlayModel = new FrameworkElementsOverlayModel();
        }

        public VideoFeedModel VideoFeedModel { get; }

        public DigitalZoomModel DigitalZoomModel { get; }

        public PanoramicLensModel PanoramicLensModel { get; }

        public PtzModel PtzModel { get; }

        public BehaviourModel BehaviourModel { get; }

        public StateTextModel StateTextModel { get; }

        public ImageOverlayModel ImageOverlayModel { get; }

        public ShapesOverlayModel ShapesOverlayModel { get; }

        public FrameworkElementsOverlayModel FrameworkElementsOverlayModel { get; }

        /// <summary>
        /// Closes only the digital zoom model and empties the three overlay collections; the other
        /// models are left as they are.
        /// </summary>
        public void Close()
        {
            DigitalZoomModel.Close();
            ImageOverlayModel.RemoveAllImageOverlays();
            ShapesOverlayModel.RemoveAllShapesOverlays();
            FrameworkElementsOverlayModel.RemoveAllFrameworkElementsOverlays();
        }
    }
}
