using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors;
using VideoOS.RemoteClient.Plugin.GisMap.MapLayers.Device;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.PanelComponents
{
    /// <summary>
    /// The device selector user control to load for.
    /// </summary>
    /// <typeparam name="TUserControl">
    /// The type of user control to load.
    /// </typeparam>
    public sealed class DeviceSelectorPanelComponent<TUserControl> : IDeviceSelectorPanelComponent where TUserControl : UserControl
    {
        /// <summary>
        /// The icon prefix for the device selector.
        /// </summary>
        private const string IconPrefix = "ImgGisMap";

        /// <summary>
        /// The icon suffix for the device selector.
        /// </summary>
        private const string IconSuffix = "Button";

        /// <summary>
        /// The prefix for the tooltip key.
        /// </summary>
        private const string ToolTipPrefix = "ToolTip";

        /// <summary>
        /// The device selector user control.
        /// </summary>
        internal UserControl _deviceSelectorUserControl;

        /// <summary>
        /// Gets the string resource manager.
        /// </summary>
        [NotNull]
        private Lazy<ResourceManager> StringResourceManagerDynamic
        {
            get
            {
                // Each read of this property builds a new Lazy and so a new ResourceManager, so
                // nothing is cached between calls. The base name is the executing assembly's name
                // followed by ".resources.Strings".
                return new Lazy<ResourceManager>(() =>
                {
                    return new ResourceManager(FormattableString.Invariant($"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.resources.Strings"), System.Reflection.Assembly.GetExecutingAssembly());
                });
            }
        }

        /// <summary>
        /// Gets the CROSS-CLIENT device interaction state (Camera, Microphone, Input, Output, etc.).
        /// Controls which GIS map layer will process map clicks for device operations.
        /// </summary>
        internal InteractionState InteractionState { get; }

        /// <summary>
        /// Gets the device cursor.
        /// </summary>
        [NotNull]
        private Lazy<Cursor> DeviceCursor
        {
            get
            {
                // This also returns a fresh Lazy on each read, so every access to Value asks the
                // cursor helper again for this interaction state.
                return new Lazy<Cursor>(() => Utils.CursorHelper.GetDeviceSelectorInteractionCursor(this.InteractionState));
            }
        }

        /// <inheritdoc />
        public string AutomationId => InteractionState.ToString("G");

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="interactionState">
        /// The CROSS-CLIENT device interaction state enum value.
        /// </param>
        /// <param name="deviceMapLayerType">
        /// The GIS map layer type for device interactions.
        /// </param>
        public DeviceSelectorPanelComponent(InteractionState interactionState, [NotNull] Type deviceMapLayerType)
        {
            // Only the layer type is checked, since the interaction state is a value type and
            // cannot be null.
            deviceMapLayerType.NullCheck();
            // Each instance gets a new Id, so two components built for the same interaction state
            // still have different Ids.
            Id = Guid.NewGuid();
            InteractionState = interactionState;
            DeviceMapLayerType = deviceMapLayerType;
        }

        /// <summary>
        /// Gets the interaction id.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the device selector user control to use.
        /// </summary>
        /// <remarks>
        /// Note that this component will not load the user control unless this property is accessed.
        /// Loading the user control directly at initialization can several problems due to the complex workflow in the plugin.
        /// </remarks>
        [CanBeNull]
        public UserControl DeviceSelectorUserControl
        {
            get
            {
                // The control is created on first read only. TUserControl must have a public
                // constructor that takes a single Cursor, or Activator throws at this point. After
                // a close sets the field to null, the next read builds a new control.
                _deviceSelectorUserControl = _deviceSelectorUserControl ?? (UserControl)Activator.CreateInstance(typeof(TUserControl), this.DeviceCursor.Value);
                return _deviceSelectorUserControl;
            }
            // An assigned control replaces the cached one and is the one disposed on close.
            set => _deviceSelectorUserControl = value;
        }

        /// <summary>
        /// Gets the device selector icon tooltip.
        /// </summary>
        [NotNull]
        public Lazy<string> DeviceSelectorIconTooltip
        {
            get
            {
                return new Lazy<string>(() =>
                {
                    // The resource key is "ToolTip" followed by the enum name, for example
                    // "ToolTipCamera". GetString returns null when no resource has that key.
                    return this.StringResourceManagerDynamic.Value.GetString(FormattableString.Invariant($"{ToolTipPrefix}{this.InteractionState:G}"), CultureInfo.CurrentUICulture);
                });
            }
        }

        /// <summary>
        /// Gets the device selector icon key.
        /// </summary>
        [NotNull]
        [SuppressMessage("Style", "MVV002:Localizable member is hardcoded string", Justification = "This is not a localizable member and should be hardcoded.")]
        public Lazy<string> DeviceSelectorIconResourceKey
        {
            get
            {
                return new Lazy<string>(() =>
                {
                    // The result has the form "ImgGisMap" + enum name + "Button", for example
                    // "ImgGisMapCameraButton", so the icon resources have to follow that naming.
                    return FormattableString.Invariant($"{IconPrefix}{this.InteractionState:G}{IconSuffix}");
                });
            }
        }

        /// <summary>
        /// Gets the GIS map layer type for device interactions.
        /// </summary>
        [NotNull]
        public Type DeviceMapLayerType { get; }

        /// <inheritdoc />
        public void CloseDeviceSelectorUserControl()
        {
            (this._deviceSelectorUserControl as IDisposable)?.Dispose();
            // Clearing the field makes the next read of DeviceSelectorUserControl create a new
            // control instead of handing back the disposed one.
            this._deviceSelectorUserControl = null;
        }
    }
}
