namespace VideoOS.AVIExporterClient
{
    // The dewarping and PTZ settings of a camera that the client hands to the encoder with its CameraConfiguration.
    // The enums hold this build's own values: the native encoder is not in the tree, nothing here hands them to it.

    /// <summary>
    /// How the encoder may move each axis of a camera (null: the camera cannot move that axis).
    /// </summary>
    public class PtzConfiguration
    {
        public enum Mode
        {
            Absolute,
            Relative,
            Fixed,
            Dewarped,
        }

        /// <summary>
        /// The camera's PTZ abilities beside its axes, in the order that the client passes them.
        /// </summary>
        public class AdditionalSettings
        {
            public bool CenterOnPositionInView;
            public bool AbsoluteZoom;
            public bool CenterAndZoomToRectangle;
            public bool RelativePanTilt;
            // The client always passes false; what the encoder reads it as is not in the tree.
            public bool Reserved;

            public AdditionalSettings(bool centerOnPositionInView, bool absoluteZoom, bool centerAndZoomToRectangle, bool relativePanTilt, bool reserved)
            {
                CenterOnPositionInView = centerOnPositionInView;
                AbsoluteZoom = absoluteZoom;
                CenterAndZoomToRectangle = centerAndZoomToRectangle;
                RelativePanTilt = relativePanTilt;
                Reserved = reserved;
            }
        }

        public Mode? Pan;
        public Mode? Tilt;
        public Mode? Zoom;
        public AdditionalSettings Extras;
    }

    /// <summary>
    /// A panoramic (ImmerVision) lens: its type (null: another lens type), how the camera is mounted and its lens profile.
    /// </summary>
    public class PanoramicLensConfiguration
    {
        public enum LensType
        {
            Immervision,
        }

        public enum MountType
        {
            Floor,
            Wall,
            Ceiling,
        }

        public class ImmerVision
        {
            public string LensProfileRpl;
            public string LensProfileName;
            public string LensProfileData;
            public double LensProfileFieldOfView;

            public ImmerVision(string lensProfileRpl, string lensProfileName, string lensProfileData, double lensProfileFieldOfView)
            {
                LensProfileRpl = lensProfileRpl;
                LensProfileName = lensProfileName;
                LensProfileData = lensProfileData;
                LensProfileFieldOfView = lensProfileFieldOfView;
            }
        }

        public LensType? Type;
        public MountType Mount;
        public ImmerVision ImmerVisionCfg;
    }

    /// <summary>
    /// An Ipix camera's hemisphere, mounting, home position and presets.
    /// </summary>
    public class IpixConfiguration
    {
        public class Hemisphere
        {
            public double RadiusX;
            public double RadiusY;
            public double CenterX;
            public double CenterY;

            public Hemisphere(double radiusX, double radiusY, double centerX, double centerY)
            {
                RadiusX = radiusX;
                RadiusY = radiusY;
                CenterX = centerX;
                CenterY = centerY;
            }
        }

        public class Position
        {
            public double Pan;
            public double Tilt;
            public double Zoom;

            public Position(double pan, double tilt, double zoom)
            {
                Pan = pan;
                Tilt = tilt;
                Zoom = zoom;
            }
        }

        public class Preset
        {
            public string Name;
            public Position Position;

            public Preset(string name, Position position)
            {
                Name = name;
                Position = position;
            }
        }

        public Hemisphere HemisphereConfig;
        public bool CeilingMounted;
        public Position HomePositionConfig;
        public Preset[] Presets;
    }
}
