/*
 * Carries the ButtonDirection of the clicked repeat button to ScrollButtonClickedEvent handlers.
 * The direction is set at construction and stays writable.
 */
namespace VideoOS.UI.Common.WPF.ContinuousSlider;

public class ScrollButtonClickedEventArgs : System.EventArgs
{
    private ButtonDirection _direction;

    public ScrollButtonClickedEventArgs(ButtonDirection direction)
    {
        _direction = direction;
    }

    public ButtonDirection Direction
    {
        get
        {
            return _direction;
        }
        set
        {
            _direction = value;
        }
    }
}
