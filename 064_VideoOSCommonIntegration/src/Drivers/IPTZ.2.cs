using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Drivers
{
    #region Public interfaces for device drivers

    /// <summary>
    /// Device PTZ Interface
    /// </summary>
    [DeviceInterface("0FB9A163-9DCF-4261-8CFC-716A1912F377")]
    public interface IPTZ
    {
        /// <summary>
        /// Can device support PTZ?
        /// </summary>
        bool IsPTZEnabled
        {
            // Callers should check this before calling any move method.
            get;
        }

        /// <summary>
        /// Move Joystick
        /// </summary>
        /// <param name="command">Command</param>
        void MoveJoystick(string command);

        /// <summary>
        /// Move the camera by specifying relative x, y and z offset.
        /// The approach for computing the position is opaque to the caller.
        /// He only needs to specify how to move the camera/change zoom by specifying an offset.
        /// </summary>
        /// <param name="ptzArguments">The PTZ Arguments</param>
        void MoveRelative(PTZArgs ptzArguments);

        /// <summary>
        /// Move the camera from the position it is in now by specifying relative x, y and z offset.
        /// </summary>
        /// <param name="ptzArguments">Arguments for pan and tilt are in degrees right/left or up/down and for zoom in x mode where 1.0f is equal to wide angle.
        /// This approach can be used for computing the new position when the device is moved from preset to another preset or with stepmode.
        /// The position can also be requested as snapshot position or device position</param>
        void Move(PTZArgs ptzArguments);

        /// <summary>
        /// Move Home
        /// </summary>
        void MoveHome();

        /// <summary>
        /// Move Stop
        /// </summary>
        void MoveStop();

        /// <summary>
        /// Move the camera to a new position by giving full pan, tilt and zoom configuration.
        /// </summary>
        /// <param name="ptzArguments">
        /// Copy the current position with the <see cref="IPTZ.GetAbsolutePosition"/> for a given device and
        /// change pan, tilt and zoom for that command before passing it back to this function.
        /// </param>
        void MoveAbsolute(PTZArgs ptzArguments);

        /// <summary>
        /// Move the camera to center on a new position by giving normalized position described in this call.
        /// It is possible to indicate that the position is not available (e.g. mouse is dragged outside image boundary), 
        /// then the last good position is used as the center position.
        /// If the rectangle described is inside the current video stream then the PTZ should behave in an optical way.
        /// </summary>
        /// <param name="positionX">Center position of PTZ click- 0f is left, 1.0f is right</param>
        /// <param name="positionY">Center position of PTZ click - 0f is top, 1.0f is bottom</param>
        /// <param name="imageWidth">Scale the position values with this video stream width (image width)</param>
        /// <param name="imageHeight">Scale the position values with this video stream height (image height)</param>
        /// <param name="zoom">If the call is invoked with zoom it is the desired zoom to be used</param>
        void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double zoom);

        /// <summary>
        /// Move the camera to center on a new position given by a rectangle - a normalized position described by its sides
        /// If rectngle is not available it can be indicated by sending in 0f for all entries (then the last good position is used as the center position)
        /// If the rectangle described is inside the current video stream then the PTZ should behave in an optical way.
        /// </summary>
        /// <param name="positionLeft">Rectangle left border</param>
        /// <param name="positionTop">Rectangle top border</param>
        /// <param name="positionRight">Rectangle right border</param>
        /// <param name="positionBottom">Rectangle bottom border</param>
        /// <param name="imageWidth">Scale the position values with this video stream width (image width)ReceivedVideoSize</param>
        /// <param name="imageHeight">Scale the position values with this video stream height (image height)ReceivedVideoSize</param>
        void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight);

        /// <summary>
        /// Get the absolute position
        /// </summary>
        /// <returns>Returns the PTZ Arguments</returns>
        PTZArgs GetAbsolutePosition();
    }

    #endregion

}
