/*
 * Routes pan, tilt and zoom input from the player to one of three targets by the current PTZ mode,
 * and holds two small UI-state models beside it. In a Manual mode each operation is raised as an
 * event for whoever drives the camera; in DigitalZoomRectangle mode it changes the shared
 * DigitalZoomModel; in a Panoramic mode it calls PanoramicLensModel, which only raises events.
 * BehaviourModel and StateTextModel only store values and raise a Changed event when a value
 * actually changes.
 */
using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// Takes the PTZ operations of the overlay's mouse handlers and buttons and, by the PTZ mode,
    /// raises them for the camera (Manual modes), applies them to the digital zoom (DigitalZoom
    /// mode) or to the panoramic lens (Panoramic modes). With the mode Off nothing happens.
    /// Points and rectangles are relative to the image.
    /// </summary>
    public class PtzModel
    {
        private readonly DigitalZoomModel _digitalZoomModel;
        private readonly PanoramicLensModel _panoramicLensModel;
        /// <summary>
        /// Starts Off, so every Handle method does nothing until a mode is set.
        /// </summary>
        private PtzMode _mode = PtzMode.Off;
        /// <summary>
        /// All three button modes start Enabled and share one ButtonsModeChanged event, so a
        /// listener must reread all three.
        /// </summary>
        private PtzButtonsMode _panButtonsMode = PtzButtonsMode.Enabled;
        private PtzButtonsMode _tiltButtonsMode = PtzButtonsMode.Enabled;
        private PtzButtonsMode _zoomButtonsMode = PtzButtonsMode.Enabled;

        public event EventHandler ModeChanged = delegate { };
        public event EventHandler ButtonsModeChanged = delegate { };
        public event EventHandler<PtzRectangleEventArgs> RectangleOperationPerformed = delegate { };
        public event EventHandler<PtzCenterEventArgs> CenterOperationPerformed = delegate { };
        public event EventHandler<PtzScaleZoomEventArgs> ScaleZoomOperationPerformed = delegate { };
        public event EventHandler<PtzScrollWheelEventArgs> ScrollWheelOperationPerformed = delegate { };
        public event EventHandler<PtzMoveEventArgs> MoveStepOperationPerformed = delegate { };
        public event EventHandler<PtzMoveEventArgs> MoveStartOperationPerformed = delegate { };
        public event EventHandler<PtzMoveEventArgs> MoveStopOperationPerformed = delegate { };
        public event EventHandler<PtzVirtualJoystickEventArgs> VirtualJoystickOperationPerformed = delegate { };

        public PtzModel(DigitalZoomModel digitalZoomModel, PanoramicLensModel panoramicLensModel)
        {
            _digitalZoomModel = digitalZoomModel;
            _panoramicLensModel = panoramicLensModel;
        }

        public PtzMode Mode
        {
            get => _mode;
            set
            {
                // Setting the current mode again raises nothing.
                if (_mode != value)
                {
                    _mode = value;
                    ModeChanged(this, EventArgs.Empty);
                }
            }
        }

        public PtzButtonsMode PanButtonsMode
        {
            get => _panButtonsMode;
            set => SetButtonsMode(ref _panButtonsMode, value);
        }

        public PtzButtonsMode TiltButtonsMode
        {
            get => _tiltButtonsMode;
            set => SetButtonsMode(ref _tiltButtonsMode, value);
        }

        public PtzButtonsMode ZoomButtonsMode
        {
            get => _zoomButtonsMode;
            set => SetButtonsMode(ref _zoomButtonsMode, value);
        }

        /// <summary>
        /// The three groups share no mode, so at most one branch of each Handle method runs; a mode
        /// in none of them, such as Off, runs no branch.
        /// </summary>
        private bool IsManual => Mode == PtzMode.ManualRectangle || Mode == PtzMode.ManualVirtualJoystick || Mode == PtzMode.ManualCenter || Mode == PtzMode.ManualScaleZoom;

        private bool IsPanoramic => Mode == PtzMode.PanoramicRectangle || Mode == PtzMode.PanoramicVirtualJoystick || Mode == PtzMode.PanoramicCenter;

        private bool IsDigitalZoom => Mode == PtzMode.DigitalZoomRectangle;

        /// <summary>
        /// In DigitalZoomRectangle mode the rectangle becomes the zoom rectangle directly; in a
        /// Panoramic mode the lens is asked to zoom to it.
        /// </summary>
        public void HandleRectagleOperation(Rect rectangle)
        {
            if (IsManual)
                RectangleOperationPerformed(this, new PtzRectangleEventArgs(rectangle));
            else if (IsDigitalZoom)
                _digitalZoomModel.ZoomRectangle = rectangle;
            else if (IsPanoramic)
                _panoramicLensModel.MoveRelative(rectangle);
        }

        /// <summary>
        /// The point is passed on unchanged: as event data, as the new digital zoom center, or as
        /// the lens center.
        /// </summary>
        public void HandleCenterOperation(Point point)
        {
            if (IsManual)
                CenterOperationPerformed(this, new PtzCenterEventArgs(point));
            else if (IsDigitalZoom)
                _digitalZoomModel.CenterOn(point);
            else if (IsPanoramic)
                _panoramicLensModel.MoveRelative(point);
        }

        /// <summary>
        /// Only Manual modes act on scale zoom; digital zoom and panoramic modes ignore it.
        /// </summary>
        public void HandleScaleZoomOperation(Point point, double zoom)
        {
            if (IsManual)
                ScaleZoomOperationPerformed(this, new PtzScaleZoomEventArgs(point, zoom));
        }

        public void HandleScrollWheelOperation(Point point, int delta)
        {
            // A zero delta is dropped before the mode is checked, so it produces no event and no
            // step.
            if (delta == 0)
                return;
            // Outside Manual modes only the sign counts: a delta of 120 or 1 is one step In, any
            // negative delta one step Out; the size reaches only the Manual event.
            if (IsManual)
                ScrollWheelOperationPerformed(this, new PtzScrollWheelEventArgs(point, delta));
            else if (IsDigitalZoom)
                _digitalZoomModel.DigitalZoomMove(delta > 0 ? PtzMoveAction.In : PtzMoveAction.Out);
            else if (IsPanoramic)
                _panoramicLensModel.Move(delta > 0 ? PtzMoveAction.In : PtzMoveAction.Out);
        }

        /// <summary>
        /// One step of a move (a click on a button or the middle mouse button's Home).
        /// </summary>
        public void HandleMoveStepOperation(PtzMoveAction action)
        {
            // Outside Manual modes a step and a start do the same thing, one step of the digital
            // zoom or the lens.
            if (IsManual)
                MoveStepOperationPerformed(this, new PtzMoveEventArgs(action));
            else
                StepOutsideCamera(action);
        }

        /// <summary>
        /// A button pressed: the camera moves until HandleMoveStopOperation; zoom and lens take one step.
        /// </summary>
        public void HandleMoveStartOperation(PtzMoveAction action)
        {
            if (IsManual)
                MoveStartOperationPerformed(this, new PtzMoveEventArgs(action));
            else
                StepOutsideCamera(action);
        }

        /// <summary>
        /// Only Manual modes react, since digital zoom and lens moves were finished as single steps
        /// at start and leave nothing to stop.
        /// </summary>
        public void HandleMoveStopOperation(PtzMoveAction action)
        {
            if (IsManual)
                MoveStopOperationPerformed(this, new PtzMoveEventArgs(action));
        }

        /// <summary>
        /// The joystick's pan and tilt speeds (-1..1); 0, 0 stops.
        /// </summary>
        public void HandleVirtualJoystickOperation(double x, double y)
        {
            // The joystick's -1..1 speeds become a lens center in 0..1: x = 0.5, y = -1 gives
            // (0.75, 0); 0, 0 sends nothing rather than recentering, and digital zoom ignores the
            // joystick.
            if (IsManual)
                VirtualJoystickOperationPerformed(this, new PtzVirtualJoystickEventArgs(x, y));
            else if (IsPanoramic && (x != 0 || y != 0))
                _panoramicLensModel.MoveRelative(new Point(0.5 + x / 2, 0.5 + y / 2));
        }

        /// <summary>
        /// Shared by step and start; a Manual mode never reaches it, and with Off it does nothing.
        /// </summary>
        private void StepOutsideCamera(PtzMoveAction action)
        {
            if (IsDigitalZoom)
                _digitalZoomModel.DigitalZoomMove(action);
            else if (IsPanoramic)
                _panoramicLensModel.Move(action);
        }

        /// <summary>
        /// Takes the field by ref so the three button properties share one compare-and-raise path.
        /// </summary>
        private void SetButtonsMode(ref PtzButtonsMode field, PtzButtonsMode value)
        {
            if (field != value)
            {
                field = value;
                ButtonsModeChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Moves of the panoramic lens view; the video source carries them out.
    /// </summary>
    public class PanoramicLensModel
    {
        public event EventHandler<PanoramicLensMoveRelativeActionEventArgs> MoveRelativeActionOperationPerformed = delegate { };
        public event EventHandler<PanoramicLensMoveRelativePointEventArgs> MoveRelativePointOperationPerformed = delegate { };
        public event EventHandler<PanoramicLensMoveRelativeRectangleEventArgs> MoveRelativeRectangleOperationPerformed = delegate { };

        /// <summary>
        /// Each method here only raises its event and keeps no lens state, so with no subscriber
        /// the move has no effect.
        /// </summary>
        public void Move(PtzMoveAction action)
        {
            MoveRelativeActionOperationPerformed(this, new PanoramicLensMoveRelativeActionEventArgs(action));
        }

        /// <summary>
        /// Centers the view on point (relative to the image).
        /// </summary>
        public void MoveRelative(Point point)
        {
            MoveRelativePointOperationPerformed(this, new PanoramicLensMoveRelativePointEventArgs(point));
        }

        /// <summary>
        /// Zooms the view to rectangle (relative to the image).
        /// </summary>
        public void MoveRelative(Rect rectangle)
        {
            MoveRelativeRectangleOperationPerformed(this, new PanoramicLensMoveRelativeRectangleEventArgs(rectangle));
        }
    }

    /// <summary>
    /// How the player's controls behave: their margin over the image and whether the mouse is over the player.
    /// </summary>
    public class BehaviourModel
    {
        private Thickness _controlsMargin;
        private bool _isMouseOver;

        public event EventHandler ControlsMarginChanged = delegate { };
        public event EventHandler IsMouseOverChanged = delegate { };

        public Thickness ControlsMargin
        {
            get => _controlsMargin;
            set
            {
                // Thickness compares its four sides, so assigning an equal margin raises nothing.
                if (_controlsMargin != value)
                {
                    _controlsMargin = value;
                    ControlsMarginChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool IsMouseOver
        {
            get => _isMouseOver;
            set
            {
                if (_isMouseOver != value)
                {
                    _isMouseOver = value;
                    IsMouseOverChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// How each state text shows (faded over the image unless set otherwise) and how long a state
    /// must last before its text shows.
    /// </summary>
    public class StateTextModel
    {
        /// <summary>
        /// Holds only ids set explicitly; every other id reads as ShowOnFadedImage.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<StateTextId, StateTextAppearance> _appearances = new System.Collections.Generic.Dictionary<StateTextId, StateTextAppearance>();

        public event EventHandler StateTextAppearanceChanged = delegate { };

        /// <summary>
        /// Zero by default, so texts show at once; changing it raises no event.
        /// </summary>
        public TimeSpan StateTextDelay { get; set; } = TimeSpan.Zero;

        public StateTextAppearance GetStateTextAppearance(StateTextId id)
        {
            return _appearances.TryGetValue(id, out StateTextAppearance appearance) ? appearance : StateTextAppearance.ShowOnFadedImage;
        }

        public void SetStateTextAppearance(StateTextId id, StateTextAppearance appearance)
        {
            // Compared with the effective value, so setting ShowOnFadedImage on an unset id stores
            // nothing and raises no event.
            if (GetStateTextAppearance(id) != appearance)
            {
                _appearances[id] = appearance;
                StateTextAppearanceChanged(this, EventArgs.Empty);
            }
        }
    }
}
