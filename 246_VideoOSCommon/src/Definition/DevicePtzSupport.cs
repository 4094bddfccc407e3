/*
 * Plain holder of six PTZ feature flags, all false until a caller sets them.
 */
namespace VideoOS.Common.Definition {

    public class DevicePtzSupport {
        public bool Enabled;

        public bool CenterOnPositionInView;

        public bool CenterAndZoomToRectangle;

        public bool Home;

        public bool Diagonal;

        public bool Ipix;
    }
}
