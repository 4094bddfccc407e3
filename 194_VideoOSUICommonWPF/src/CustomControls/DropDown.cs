using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// Holds content that drops down below it while IsDropDownOpen is set; a click outside closes it.
    /// </summary>
    [ContentProperty(nameof(DropDownContent))]
    public class DropDown : Decorator
    {
        private readonly Popup _popup = new Popup { StaysOpen = false };

        public DropDown()
        {
            _popup.PlacementTarget = this;
            Child = _popup;
        }

        public UIElement DropDownContent
        {
            get { return _popup.Child; }
            set { _popup.Child = value; }
        }

        public bool IsDropDownOpen
        {
            get { return _popup.IsOpen; }
            set { _popup.IsOpen = value; }
        }
    }
}
