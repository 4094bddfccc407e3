/*
 * Shows a rich-text flow document on a themed viewport and lets the owning code set its background
 * colour, width and content. Drag-and-drop of view items is delegated to two replaceable handlers,
 * whose defaults refuse every drag and ignore every drop, so the owner must assign both before
 * drops have any effect.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.UIElements
{
    using VideoOS.RemoteClient.Application.DragDrop;

    /// <summary>
    /// Interaction logic for TextUserControl.xaml
    /// </summary>
    public partial class TextUserControl
    {
        internal delegate bool DragEnterAllowed();

        internal delegate void DragDrop(DraggedViewItem viewItem);

        /// <summary>
        /// Can a drag enter be handled
        /// </summary>
        internal DragEnterAllowed DragEnterAllowedHandler = () => false;

        /// <summary>
        /// Handle a view item dropped
        /// </summary>
        internal DragDrop DragDropHandler = item => { return; };

        public TextUserControl()
        {
            InitializeComponent();
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
        }

        public System.Windows.Media.Color DocumentBackground
        {
            get
            {
                // Reading assumes the viewport background is a SolidColorBrush, as the setter
                // makes it.
                return (ViewPort.Background as System.Windows.Media.SolidColorBrush).Color;
            }
            
            set
            {
                ViewPort.Background = new System.Windows.Media.SolidColorBrush(value);
            }
        }

        /// <summary>
        /// Width of the document
        /// </summary>
        public double DocumentWidth
        {
            get { return RichBox.Width; }
            set { RichBox.Width = value; }
        }

        /// <summary>
        /// Flowdocument
        /// </summary>
        public System.Windows.Documents.FlowDocument Document
        {
            get { return RichBox.Document; }
            set { RichBox.Document = value; }
        }

        private void UserControl_OnDragEnter(object sender, DragEventArgs e)
        {
            // The handler is asked on each drag enter; true shows a copy cursor, false shows none.
            e.Effects = DragEnterAllowedHandler() ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void UserControl_OnDrop(object sender, DragEventArgs e)
        {
            // GetData with a Type looks up the type's full name as the format, matching this
            // check.
            if (e.Data.GetDataPresent(typeof(DraggedViewItem).FullName))
            {
                DragDropHandler(e.Data.GetData(typeof(DraggedViewItem)) as DraggedViewItem);
            }
        }
    }
}
