using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Serves as a bridge between the UI Component and <see cref = "UIComponentManager" />.
    /// </summary>
    public abstract class UIComponentBase
    {
        /// <summary>
        /// Represents the formbased user control used by the UIComponent
        /// </summary>
        protected UIComponentFormBase _uiComponentForm;

        /// <summary>
        /// Represents the WPF user control used by the UIComponent
        /// </summary>
        protected IUIComponentControlBase _uiComponentControl;

        /// <summary>
        /// Reference to the <see cref = "IWorkroom" /> interface for the system, which shows the underlying empty frame of the application
        /// </summary>
        protected readonly IWorkroom _workroom;

        /// <summary>
        /// Represents the class manage the current window frame
        /// </summary>
        protected readonly IWindowManager _windowManager;

        /// <summary>
        /// Represents the class managing all the controller related to the UIComponent
        /// </summary>
        protected readonly IControllerManager _controllerManager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workroom">Reference to the <see cref = "IWorkroom" /> interface for the system, which shows the underlying empty frame of the application</param>
        /// <param name="uiComponentFormBase">Reference to the form based user control of the component</param>
        /// <seealso cref="WindowManager"/>
        /// <seealso cref="ControllerManager"/>
        protected UIComponentBase([NotNull] IWorkroom workroom, [NotNull] UIComponentFormBase uiComponentFormBase)
        {
            // Both checks run before any field is set, so a null argument fails before the window
            // and controller managers are read from the workroom.
            workroom.NullCheck();
            uiComponentFormBase.NullCheck();

            _workroom = workroom;
            // The window manager is read from the workroom and the controller manager from the
            // window manager, so this order is required; a null along the chain fails here.
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;
            // Only the Windows Forms control is set, so IsWpf stays false and WpfControl returns
            // null for components built this way.
            _uiComponentForm = uiComponentFormBase;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workroom">Reference to the <see cref = "IWorkroom" /> interface for the system, which shows the underlying empty frame of the application</param>
        /// <param name="uiComponentControl">Reference to the WPF user control of the component</param>
        /// <seealso cref="WindowManager"/>
        /// <seealso cref="ControllerManager"/>
        protected UIComponentBase([NotNull] IWorkroom workroom, [NotNull] IUIComponentControlBase uiComponentControl)
        {
            workroom.NullCheck();
            uiComponentControl.NullCheck();

            _workroom = workroom;
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;
            // Only the WPF control is set, so FormControl returns null unless a subclass overrides
            // it, and IsWpf is true.
            _uiComponentControl = uiComponentControl;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workroom">Reference to the <see cref = "IWorkroom" /> interface for the system, which shows the underlying empty frame of the application</param>
        /// <param name="uiComponent">Reference to the UI component, either an object of type <see cref = "UIComponentFormBase" /> or <see cref = "IUIComponentControlBase" /></param>
        /// <seealso cref="WindowManager"/>
        /// <seealso cref="ControllerManager"/>
        protected UIComponentBase([NotNull] IWorkroom workroom, [NotNull] object uiComponent)
        {
            workroom.NullCheck();
            uiComponent.NullCheck();

            _workroom = workroom;
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;

            // The Windows Forms type is tested first, so an object that is both a
            // UIComponentFormBase and an IUIComponentControlBase is stored as a form only.
            if (uiComponent is UIComponentFormBase)
            {
                _uiComponentForm = (UIComponentFormBase) uiComponent;
                return;
            }

            if (uiComponent is IUIComponentControlBase)
            {
                _uiComponentControl = (IUIComponentControlBase) uiComponent;
                return;
            }

            // Any other type is rejected here, after the manager fields are already assigned, so
            // no component is ever left with neither control set.
            throw new ArgumentException("Argument uiComponent must be either UIComponentFormBase or IUIComponentControlBase", nameof(uiComponent));
        }

        /// <summary>
        /// Reference to the user control that is used for the UI configuration
        /// </summary>
        public virtual Control FormControl => _uiComponentForm;

        /// <summary>
        /// Reference to the user control that is used for the UI configuration
        /// </summary>
        public FrameworkElement WpfControl => _uiComponentControl?.Control;

        /// <summary>
        /// Is the UI Component WPF or WithForms
        /// </summary>
        public bool IsWpf => _uiComponentControl != null;

        /// <summary>
        /// Contains the preferred size of the Size of the component
        /// </summary>
        public static System.Drawing.Size PreferredSize => UIComponentFormBase.PreferredSize;

        /// <summary>
        /// Reference to the current IWorkroom
        /// <seealso cref="IWorkroom" />
        /// </summary>
        public IWorkroom Workroom => _workroom;

        /// <summary>
        /// Reference to the <see cref = "IWindowManager" /> interface for the system
        /// </summary>
        public IWindowManager WindowManager => _windowManager;

        /// <summary>
        /// Reference to the <see cref = "IControllerManager" /> interface for the system
        /// </summary>
        public virtual IControllerManager ControllerManager => _controllerManager;
    }
}
