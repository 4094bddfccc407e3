/*
 * A WPF user control whose inner grid holds one thumbnail content element. Setting
 * ThumbItemContent replaces whatever the grid holds, and reading it returns the grid's first child
 * or null when the grid is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers.SelectableBorder
{
    /// <summary>
    /// Interaction logic for SelectableBorderImpl.xaml
    /// </summary>
    public partial class SelectableBorderImpl : UserControl
    {
        public SelectableBorderImpl()
        {
            InitializeComponent();
        }

        public UIElement ThumbItemContent
        {
            get
            {
                if (_contentGrid.Children.Count > 0) return _contentGrid.Children[0];
                return null;
            }
            set
            {
                _contentGrid.Children.Clear();
                _contentGrid.Children.Add(value);
            }
        }
    }
}
