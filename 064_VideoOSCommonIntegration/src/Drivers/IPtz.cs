namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents a Ptz enabled camera.
    /// </summary>
    public interface IPtz
    {
        /// <summary>
        /// Boolean to determine if the camera is Ptz enabled.
        /// </summary>
        bool IsPtzEnabled { get; }

        /// <param name="command">Command containing the joystick direction.</param>
        void MoveJoystick(string command);
       
        /// <summary>
        /// Move relative to pan/tilt/zoom values of the ptzArguments.
        /// </summary>
        /// <param name="ptzArguments">Instance of PtzArgs containing pan/tilt/zoom values.</param>
        void MoveRelative(PtzArgs ptzArguments);
        
        /// <summary>
        /// Move to pan/tilt/zoom locations of the ptzArguments.
        /// </summary>
        /// <param name="ptzArguments">Instance of PtzArgs containing pan/tilt/zoom values.</param>
        void Move(PtzArgs ptzArguments);

        /// <summary>
        /// Move to home position.
        /// </summary>
        void MoveHome();

        /// <summary>
        /// Stop all ptz movement.
        /// </summary>
        void MoveStop();
        
        /// <summary>
        /// Move absolute to pan/tilt/zoom locations of the ptzArguments.
        /// </summary>
        /// <param name="ptzArguments">Instance of PtzArgs containing pan/tilt/zoom values.</param>
        void MoveAbsolute(PtzArgs ptzArguments);
       
        /// <param name="positionX">Center X parameter of selection.</param>
        /// <param name="positionY">Center Y parameter of selection.</param>
        /// <param name="imageWidth">Width of image containing the selection.</param>
        /// <param name="imageHeight">Height of image containing the selection.</param>
        /// <param name="actualWidth">Image width shown in client.</param>
        /// <param name="actualHeight">Image height shown in client.</param>
        /// <param name="zoom">Zoom factor 0.0 to 100.0.</param>
        void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight,
            double actualWidth, double actualHeight, double zoom);

        /// <param name="positionLeft">Position of the left edge of the selection.</param>
        /// <param name="positionTop">Position of the top edge of the selection.</param>
        /// <param name="positionRight">Position of the right edge of the selection.</param>
        /// <param name="positionBottom">Position of the bottom edge of the selection.</param>
        /// <param name="imageWidth">Width of image containing the selection.</param>
        /// <param name="imageHeight">Height of image containing the selection.</param>
        /// <param name="actualWidth">Image width shown in client.</param>
        /// <param name="actualHeight">Image height shown in client.</param>
        void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom,
            double imageWidth, double imageHeight, double actualWidth, double actualHeight);

        /// <returns>PtzArgs</returns>
        PtzArgs GetAbsolutePosition();
    }
}
