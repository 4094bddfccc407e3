using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.RemoteClient.Application.Data.ToolbarItem;

/// <summary>
/// Base representation of a toolbar item.
/// Used by the ToolbarManager when adding items to the toolbar.
/// Can be assigned custom properties and keeps track of changes.
/// </summary>
public abstract class ToolbarItemBase : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Starts at the default State value. The setter only pushes to BindingModel on a change, so
    /// assigning that same value first leaves BindingModel.Enabled and Visible at false.
    /// </summary>
    private State _state;

    /// <summary>
    /// Occurs when a public property is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    protected ToolbarItemBase()
    {
        BindingModel = new ToolbarItemBindingModel();

        // Action is read when the command runs, so assigning a new Action later needs no new
        // command. The command can execute only while Action is set.
        Command = new DelegateCommand(_ => Action.Invoke(), _ => Action != null);
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="ToolbarItemBase"/> class.
    /// </summary>
    ~ToolbarItemBase()
    {
        // Subclasses overriding Dispose(bool) must not touch other managed objects when disposing
        // is false, because this call comes from the finalizer.
        Dispose(false);
    }

    /// <summary>
    /// Get or set the current state of the button.
    /// Hidden, Enable or disabled?
    /// </summary>
    public State State
    {
        get { return _state; }
        set
        {
            if (_state != value)
            {
                _state = value;
                // Only State.Enabled enables the button. Every state except Hidden keeps it
                // visible, so a disabled item is shown but cannot be used.
                BindingModel.Enabled = _state == State.Enabled;
                BindingModel.Visible = _state is not State.Hidden;
            }
        }
    }

    /// <summary>
    /// Get or set the text displayed next to the button icon.
    /// </summary>
    public string Title
    {
        // The display properties below live on BindingModel, which raises the change notifications
        // the UI binds to. PropertyChanged on this class is not raised by these setters.
        get => BindingModel.Title;
        set => BindingModel.Title = value;
    }

    /// <summary>
    /// Get or set the text displayed as a tooltip when hovering.
    /// </summary>
    public string Tooltip
    {
        get => BindingModel.Tooltip;
        set => BindingModel.Tooltip = value;
    }

    /// <summary>
    /// Get or set whether to show a tooltip when hovering over a disabled button.
    /// </summary>
    public bool ShowDisabledTooltip { 
        get => BindingModel.ShowDisabledTooltip;
        set => BindingModel.ShowDisabledTooltip = value;
    }

    /// <summary>
    /// Get or set the icon to be used by the button.
    /// </summary>
    public VideoOSIconSourceBase IconSource {
        get => BindingModel.IconSource;
        set => BindingModel.IconSource = value;
    }

    /// <summary>
    /// Get or set list of subitems/other buttons for this button.
    /// </summary>
    public System.Collections.Generic.IList<MenuItem> Subitems {
        get => BindingModel.Subitems;
        set => BindingModel.Subitems = value;
    }

    /// <summary>
    /// Get or set whether the button is toggled or not.
    /// Should only be used for buttons which deals with a boolean.
    /// </summary>
    public bool IsChecked {
        get => BindingModel.IsChecked;
        set => BindingModel.IsChecked = value;
    }

    /// <summary>
    /// Get or set whether the button should be marked as held down.
    /// </summary>
    public bool IsHeld {
        get => BindingModel.IsHeld;
        set => BindingModel.IsHeld = value;
    }

    public int OverflowNumericalValue
    {
        get => BindingModel.OverflowNumericalValue; 
        set => BindingModel.OverflowNumericalValue = value; 
    }

    public OverflowModeType OverflowMode 
    { 
        // Read-only here, because the mode is derived from OverflowNumericalValue.
        get => BindingModel.OverflowMode; 
    }

    /// <summary>
    /// Get or set whether clicking on a toolbar button should keep the overflow menu open.
    /// </summary>
    public bool OverflowStaysOpenOnClick
    {
        get => BindingModel.OverflowStaysOpenOnClick;
        set => BindingModel.OverflowStaysOpenOnClick = value;
    }

    /// <summary>
    /// Get or set an action to be performed when the button is pressed/activated.
    /// Will be bound to the Command-property of the button.
    /// </summary>
    public Action Action { get; set; }

    public UserControl PopoverUserControl { get; set; }

    /// <summary>
    /// Get the command to bound to button.
    /// Calls the Action-property.
    /// </summary>
    public ICommand Command { get; private set; }

    /// <summary>
    /// Executed when each root item (or new subitems root) is opened.
    /// </summary>
    public virtual void SubitemsRootShown() { }

    /// <summary>
    /// Get the bindable model holding the button's properties.
    /// </summary>
    public ToolbarItemBindingModel BindingModel { get; private set; }

    /// <summary>
    /// Create a bitmap source object from a resource name
    /// </summary>
    /// <param name="resourceName"></param>
    internal static BitmapSource LoadImage(string resourceName)
    {
        return global::VideoOS.RemoteClient.Application.Common.Utilities.LoadImage(resourceName);
    }

    /// <summary>
    /// Create a bitmap object from a resource name
    /// </summary>
    /// <param name="assembly"></param>
    /// <param name="resourceName"></param>
    public static System.Windows.Media.ImageSource LoadImage(Assembly assembly, string resourceName)
    {
        return global::VideoOS.RemoteClient.Application.Common.Utilities.LoadImage(assembly, resourceName);
    }

    /// <summary>
    /// Common method for handling setting of properties,
    /// which also invokes PropertyChanged if the new value is new.
    /// </summary>
    /// <param name="propertyName">
    /// Name of the property which is changed. Will automatically be filled if using the CallerMemberName attribute.
    /// </param>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // Raised only by explicit calls from derived classes.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Cleanup the resources
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        // Prevents the finalizer from running Dispose(false) after an explicit Dispose.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The dispose pattern for ToolbarItemBase
    /// </summary>
    /// <param name="disposing">Close resources if true.</param>
    protected virtual void Dispose(bool disposing)
    {
    }
}
