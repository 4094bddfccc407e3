using System.Windows.Input;

using VideoOS.Platform.UI.Commands;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.UI.Controls;

/// <summary>
/// VideoOS styled dialog action check box component. To be used within dialogs.
/// </summary>
public class VideoOSDialogActionCheckBox : VideoOSDialogActionBase
{
    private bool _isChecked;
    private string __text;

    /// <summary>
    /// A check box always resizes, unlike buttons, whose resizing depends on having text.
    /// </summary>
    internal override bool CanResize => true;

    /// <summary>
    /// Adds a width padding of 1 when the desired width is computed.
    /// </summary>
    internal override double DesiredWidthPadding => 1;

    /// <summary>
    /// Whether the check box is checked or not checked.
    /// </summary>
    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            if (_isChecked != value)
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
    }

    /// <summary>
    /// Text to show next to the check box when unchecked or checked.
    /// </summary>
    public string Text
    {
        get => __text;
        set
        {
            if (__text != value)
            {
                __text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
    }

    /// <summary>
    /// Command triggered when a check box is changed to checked or unchecked.
    /// </summary>
    public ICommand CheckedUncheckedCommand { get; }

    public VideoOSDialogActionCheckBox()
    {
        CheckedUncheckedCommand = new DelegateCommand(HandleCheckedChanged);
    }

    private void HandleCheckedChanged(object obj)
    {
        // Throws InvalidCastException if the command parameter is not an
        // EventsToCommandMappingArgs.
        var args = (EventsToCommandMappingArgs)obj;
        // Event names are compared exactly and are case-sensitive; any other event name leaves
        // IsChecked unchanged.
        if (args.EventName == "Checked")
        {
            // Goes through the property setter, so a repeated Checked event raises no duplicate
            // notification.
            IsChecked = true;
        }

        if (args.EventName == "Unchecked")
        {
            IsChecked = false;
        }
    }
}
