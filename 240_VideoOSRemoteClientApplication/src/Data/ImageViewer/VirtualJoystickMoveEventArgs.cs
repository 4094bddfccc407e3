using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Event argument class for VirtualJoystickMove.
    /// </summary>
    public class VirtualJoystickMoveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the X-Coordinate of the mouse.
        /// </summary>
        public double XCoordinate { get; }

        /// <summary>
        /// Gets the Y-Coordinate of the mouse.
        /// </summary>
        public double YCoordinate { get; }

        /// <summary>
        /// Gets the running flag. Running = 0 or 1.
        /// </summary>
        public short Running { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualJoystickMoveEventArgs" /> class
        /// </summary>
        /// <param name="xCoordinate">X-coordinate of the mouse</param>
        /// <param name="yCoordinate">Y-coordinate of the mouse</param>
        /// <param name="running">Running flag (0 or 1)</param>
        public VirtualJoystickMoveEventArgs(double xCoordinate, double yCoordinate, short running)
        {
            // Coordinates are doubles here, while the PTZ argument classes below carry shorts.
            this.XCoordinate = xCoordinate;
            this.YCoordinate = yCoordinate;
            // Stored as given. Nothing enforces the documented 0 or 1.
            this.Running = running;
        }
    }

    /// <summary>
    /// Event argument class for MouseControlledPtzRectangleEventArgs.
    /// </summary>
    public class MouseControlledPtzRectangleEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the width.
        /// </summary>
        public short RefWidth { get; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public short RefHeight { get; }
        
        /// <summary>
        /// Gets the left coordinate.
        /// </summary>
        public short Left { get; }
        
        /// <summary>
        /// Gets the top coordinate.
        /// </summary>
        public short Top { get; }

        /// <summary>
        /// Gets the right coordinate.
        /// </summary>
        public short Right { get; }
        
        /// <summary>
        /// Gets the bottom coordinate.
        /// </summary>
        public short Bottom { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseControlledPtzRectangleEventArgs" />
        /// Event argument class for MouseControlledPtzRectangle.
        /// </summary>
        /// <param name="refWidth">width of bounding rectangle</param>
        /// <param name="refHeight">height of bounding rectangle</param>
        /// <param name="left">left coordinate of bounding rectangle</param>
        /// <param name="top">top coordinate of bounding rectangle</param>
        /// <param name="right">right coordinate of bounding rectangle</param>
        /// <param name="bottom">bottom coordinate of bounding rectangle</param>
        public MouseControlledPtzRectangleEventArgs(short refWidth, short refHeight, short left, short top, short right, short bottom)
        {
            // All values are shorts, so only -32768 to 32767 can be carried. Nothing checks that
            // Left is below Right or Top below Bottom.
            this.RefWidth = refWidth;
            this.RefHeight = refHeight;
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }

    /// <summary>
    /// Event argument class for MouseControlledPtzCenterEventArgs.
    /// </summary>
    public class MouseControlledPtzCenterEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the width.
        /// </summary>
        public short RefWidth { get; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public short RefHeight { get; }
        
        /// <summary>
        /// Gets the centerX coordinate.
        /// </summary>
        public short CenterX { get; }


        /// <summary>
        /// Gets the centerY coordinate.
        /// </summary>
        public short CenterY { get; }
        
        /// <summary>
        /// Gets the zoom value.
        /// </summary>
        public short Zoom { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseControlledPtzCenterEventArgs" />
        /// Event argument class for MouseControlledPtzCenter.
        /// </summary>
        /// <param name="refWidth">width of preview Center</param>
        /// <param name="refHeight">height of preview Center</param>
        /// <param name="centerX">Pan Coordinate on the preview Center</param>
        /// <param name="centerY">Tilt Coordinate on the preview Center</param>
        /// <param name="zoom">zoom value</param>
        public MouseControlledPtzCenterEventArgs(short refWidth, short refHeight, short centerX, short centerY, short zoom)
        {
            // Centre and zoom are stored without checks. The short range limits them to -32768 to
            // 32767.
            this.RefWidth = refWidth;
            this.RefHeight = refHeight;
            this.CenterX = centerX;
            this.CenterY = centerY;
            this.Zoom = zoom;
        }
    }

    /// <summary>
    /// Event argument class for ImageOrPaintSizeChangedEventArgs.
    /// </summary>
    public class ImageOrPaintSizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the width of control.
        /// </summary>
        public int PaintWidth { get; }

        /// <summary>
        /// Gets the height of control.
        /// </summary>
        public int PaintHeight { get; }
        
        /// <summary>
        /// Gets the image width.
        /// </summary>
        public int ImageWidth { get; }


        /// <summary>
        /// Gets the image height.
        /// </summary>
        public int ImageHeight { get; }
        
        /// <summary>
        /// Gets the scaling x.
        /// </summary>
        public double ScalingX { get; }
        
        /// <summary>
        /// Gets the scaling y.
        /// </summary>
        public double ScalingY { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageOrPaintSizeChangedEventArgs" />
        /// Event argument class for ImageOrPaintSizeChanged.
        /// </summary>
        /// <param name="paintWidth">width of paint area</param>
        /// <param name="paintHeight">height of paint area</param>
        /// <param name="imageWidth">width of the image</param>
        /// <param name="imageHeight">height of the image</param>
        /// <param name="scalingX">scaling value for x coordinates</param>
        /// <param name="scalingY">scaling value for y coordinates</param>
        public ImageOrPaintSizeChangedEventArgs(int paintWidth, int paintHeight, int imageWidth, int imageHeight, double scalingX, double scalingY)
        {
            // The scaling values come from the sender and are not computed here. Nothing checks
            // that they match the image and paint sizes.
            this.PaintWidth = paintWidth;
            this.PaintHeight = paintHeight;
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.ScalingX = scalingX;
            this.ScalingY = scalingY;
        }
    }
    /// <summary>
    /// Event argument class for ImageReceived event.
    /// </summary>
    public class ImageReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets image milliseconds
        /// </summary>
        public string ImageMilliseconds { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageReceivedEventArgs" />
        /// Event argument class for ImageReceived event
        /// </summary>
        /// <param name="imageMilliseconds">image milliseconds string</param>
        public ImageReceivedEventArgs(string imageMilliseconds)
        {
            // The time is kept as a string and is not parsed here.
            this.ImageMilliseconds = imageMilliseconds;
        }
    }

    /// <summary>
    /// Event argument class for the ScrollWheel event.
    /// </summary>
    public class ScrollWheelEventArgs : EventArgs
    {
        /// <summary>
        /// Gets Scroll value (+120 or -120)
        /// </summary>
        public short ScrollValue { get; }

        /// <summary>
        /// Gets flag indicating the ctrl key state
        /// </summary>
        public short CtrlKeyDown { get; }

        /// <summary>
        /// Gets flag indicating the shift key state
        /// </summary>
        public short ShiftKeyDown { get; }

        /// <summary>
        /// Gets flag indicating the left mouse button state
        /// </summary>
        public short LeftMouseButtonDown { get; }

        /// <summary>
        /// Gets flag indicating the middle mouse button state
        /// </summary>
        public short MiddleMouseButtonDown { get; }

        /// <summary>
        /// Gets flag indicating the right mouse button state
        /// </summary>
        public short RightMouseButtonDown { get; }

        /// <summary>
        /// Gets the current cursor X position
        /// </summary>
        public short CursorPosX { get; }

        /// <summary>
        /// Gets the current cursor Y position
        /// </summary>
        public short CursorPosY { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollWheelEventArgs" />
        /// Event argument class for ScrollWheel event.
        /// </summary>
        /// <param name="scrollValue">Scroll value (+120 or -120)</param>
        /// <param name="ctrlKeyDown">Flag indicating the ctrl key state</param>
        /// <param name="shiftKeyDown">Flag indicating the shift key state</param>
        /// <param name="leftMouseButtonDown">Flag indicating the left mouse button state</param>
        /// <param name="middleMouseButtonDown">Flag indicating the middle mouse button state</param>
        /// <param name="rightMouseButtonDown">Flag indicating the right mouse button state</param>
        /// <param name="cursorPosX">Current cursor X position</param>
        /// <param name="cursorPosY">Current cursor Y position</param>
        public ScrollWheelEventArgs(short scrollValue, short ctrlKeyDown, short shiftKeyDown, short leftMouseButtonDown, short middleMouseButtonDown, short rightMouseButtonDown, short cursorPosX, short cursorPosY)
        {
            // Key and button states are shorts, not bools, and are stored unchecked. The scroll
            // value is documented as +120 or -120, but any value is accepted. Cursor positions
            // share the short range.
            this.ScrollValue = scrollValue;
            this.CtrlKeyDown = ctrlKeyDown;
            this.ShiftKeyDown = shiftKeyDown;
            this.LeftMouseButtonDown = leftMouseButtonDown;
            this.MiddleMouseButtonDown = middleMouseButtonDown;
            this.RightMouseButtonDown = rightMouseButtonDown;
            this.CursorPosX = cursorPosX;
            this.CursorPosY = cursorPosY;
        }
    }

    /// <summary>
    /// Event argument class for the MiddleButtonClick event.
    /// </summary>
    public class MiddleButtonClickEventArgs : EventArgs
    {
    }
}
