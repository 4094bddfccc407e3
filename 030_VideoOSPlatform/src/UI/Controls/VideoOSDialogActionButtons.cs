using System;
using System.Windows.Input;

using VideoOS.Platform.UI.Commands;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.UI.Controls;

/// <summary>
/// Base class for all dialog action buttons.
/// </summary>
public abstract class VideoOSDialogActionButtonBase : VideoOSDialogActionBase
{
    private string __text;
    private VideoOSIconSourceBase __iconSource;

    ///<summary> Raised when the button is clicked
    ///</summary>
    public event EventHandler Click;

    /// <summary>
    /// Text within the primary button.
    /// If Text is null or only white spaces, button will not resize.
    /// </summary>
    public string Text
    {
        get => __text;
        set
        {
            // Notifies only on an actual change, so setting the same text again raises no property
            // change and no re-layout.
            if (__text != value)
            {
                __text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
    }

    /// <summary>
    /// Icon to be shown at the left hand side of the button.
    /// </summary>
    public VideoOSIconSourceBase IconSource
    {
        get => __iconSource;
        set
        {
            // Compared by reference, not by value, so assigning an equal but distinct icon source
            // object still notifies bindings.
            if (!ReferenceEquals(__iconSource, value))
            {
                __iconSource = value;
                OnPropertyChanged(nameof(IconSource));
            }
        }
    }

    /// <summary>
    /// Property to indicate that the dialog will be closed after click.
    /// </summary>
    public bool ActivateOnSubmit { get; set; }

    ///<summary>
    /// Command triggered when a click event occurs in the button.
    ///</summary>
    public ICommand ClickCommand { get; }

    /// <summary>
    /// Empty, null or whitespace-only text makes the button fixed-size, for example an icon-only
    /// button.
    /// </summary>
    internal override bool CanResize => !string.IsNullOrWhiteSpace(Text);

    /// <summary>
    /// Internal, so only the button styles in this assembly can derive from this base.
    /// </summary>
    internal VideoOSDialogActionButtonBase()
    {
        // The command ignores its parameter and always raises Click with empty event args, sender
        // being this button.
        ClickCommand = new DelegateCommand(_ =>
        {
            // Null-conditional, so executing the command with no Click handlers attached does
            // nothing.
            Click?.Invoke(this, EventArgs.Empty);
        });
    }
}

#region Primary
/// <summary>
/// Primary dialog action button intened to stand out as the main action button in a dialog. Can be submit or cancel.
/// </summary>
public class VideoOSDialogActionButtonPrimary : VideoOSDialogActionButtonBase
{
    private bool __isDestructive;

    /// <summary>
    /// Indicating whether the button is intended to be used for destructive actions.
    /// </summary>
    public bool IsDestructive
    {
        get => __isDestructive;
        set
        {
            // Raises a property change only when the flag actually flips, so bindings refresh once
            // per change.
            if (__isDestructive != value)
            {
                __isDestructive = value;
                OnPropertyChanged(nameof(IsDestructive));
            }
        }
    }
}
#endregion

#region Secondary
/// <summary>
/// Secondary dialog action button intened to support the main action button in a dialog. Can be submit or cancel.
/// </summary>
public class VideoOSDialogActionButtonSecondary : VideoOSDialogActionButtonBase
{
    private bool __isDestructive;

    /// <summary>
    /// Indicating whether the button is intended to be used for destructive actions.
    /// </summary>
    public bool IsDestructive
    {
        get => __isDestructive;
        set
        {
            if (__isDestructive != value)
            {
                __isDestructive = value;
                OnPropertyChanged(nameof(IsDestructive));
            }
        }
    }
}
#endregion

#region Tertiary
/// <summary>
/// Tertiary dialog action button intened to be a special action button in a dialog. Can be submit or cancel.
/// </summary>
public class VideoOSDialogActionButtonTertiary : VideoOSDialogActionButtonBase;
#endregion

#region TextButton
/// <summary>
/// Text dialog action button intened to be a special action button in a dialog. Can be submit or cancel.
/// </summary>
public class VideoOSDialogActionButtonText : VideoOSDialogActionButtonBase
{
    private bool __isDestructive;

    /// <summary>
    /// Indicating whether the button is intended to be used for destructive actions.
    /// </summary>
    public bool IsDestructive
    {
        get => __isDestructive;
        set
        {
            if (__isDestructive != value)
            {
                __isDestructive = value;
                OnPropertyChanged(nameof(IsDestructive));
            }
        }
    }
}
#endregion

#region Transparent
/// <summary>
/// Transparent dialog action button intened to be a special action button in a dialog. Can be submit or cancel.
/// </summary>
public class VideoOSDialogActionButtonTransparent : VideoOSDialogActionButtonBase;
#endregion
