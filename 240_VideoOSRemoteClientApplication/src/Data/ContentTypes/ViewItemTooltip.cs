using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// The label over a view item that shows the keyboard shortcut typed for it; clicking it raises Clicked.
    /// </summary>
    public class ViewItemTooltip : UserControl, IRehomeableOverlayElement
    {
        private readonly TextBlock _textBlock = new TextBlock { Margin = new Thickness(6, 2, 6, 2) };

        public ViewItemTooltip()
        {
            Content = new Border { Child = _textBlock };
            MouseLeftButtonUp += (sender, e) => Clicked(this, EventArgs.Empty);
        }

        public event EventHandler Clicked = delegate { };

        public string Text
        {
            get { return _textBlock.Text; }
            set { _textBlock.Text = value; }
        }

        public void RefreshOverlayLayout()
        {
            InvalidateMeasure();
        }
    }
}
