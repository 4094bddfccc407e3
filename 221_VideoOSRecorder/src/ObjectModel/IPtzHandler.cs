/*
 * Controls pan, tilt and zoom on one camera. It supports absolute, relative, continuous and
 * joystick moves, moving home and stopping, and reading the absolute position as PtzArgs.
 */
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IPtzHandler
    {
        /// <summary>
        /// The rectangle comes as left, top, right, bottom, together with both the image size and
        /// the actual size.
        /// </summary>
        void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight);

        /// <summary>
        /// Centering takes a point with the same pair of sizes plus a zoom value.
        /// </summary>
        void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom);

        PtzArgs GetAbsolutePosition();

        void Move(PtzArgs ptzArguments);

        void MoveAbsolute(PtzArgs ptzArguments);

        void MoveHome();

        void MoveJoystick(string command);

        void MoveRelative(PtzArgs ptzArguments);

        void MoveStop();
    }
}
