/*
 * A drag handle bound to an EditPoint: a left press starts the drag and captures the mouse, moves
 * update the point, and release ends the capture and reports the edit as done.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer
{
    /// <summary>
    /// Interaction logic for EditPointControl.xaml
    /// </summary>
    public partial class EditPointControl : UserControl
    {
        private EditPoint _editPoint;
        private bool _isDragging;

        public EditPointControl(EditPoint editPoint)
        {
            InitializeComponent();

            _editPoint = editPoint;
            DataContext = _editPoint;
        }
        public EditPoint EditPoint
            => _editPoint;

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isDragging = true;
            // Capture keeps move and release events coming to this control even when the pointer
            // leaves it during the drag.
            Mouse.Capture(this);
            e.Handled = true;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isDragging = false;
            Mouse.Capture(null);

            // This runs on any left release over the control, including one that follows no press
            // here.
            _editPoint.UpdateEditDone();

            e.Handled = true;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                _editPoint.UpdateFromMousePosition();

                e.Handled = true;
            }
        }
    }
}
