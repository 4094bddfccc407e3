/*
 * Shows an error text over a view item, collapsed whenever the text is null or empty, and raises
 * IsErrorMessageShownChanged only when the shown state flips.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// The error message shown over a view item. An empty message hides it; its holders show or hide their host on
    /// IsErrorMessageShownChanged.
    /// </summary>
    public class ViewItemErrorMessageUserControl : UserControl, IRehomeableOverlayElement
    {
        private readonly TextBlock _textBlock = new TextBlock { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public ViewItemErrorMessageUserControl()
        {
            Content = _textBlock;
            // Starts collapsed, which matches the initial false of IsErrorMessageShown.
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The empty delegate lets ShowError raise the event without a null check.
        /// </summary>
        public event EventHandler IsErrorMessageShownChanged = delegate { };

        public bool IsErrorMessageShown { get; private set; }

        public void ShowError(string errorMessage)
        {
            _textBlock.Text = errorMessage;
            bool shown = !string.IsNullOrEmpty(errorMessage);
            Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
            // ShowError("A") followed by ShowError("B") changes the text but raises the event only
            // once; a later ShowError("") raises it again.
            if (shown != IsErrorMessageShown)
            {
                IsErrorMessageShown = shown;
                IsErrorMessageShownChanged(this, EventArgs.Empty);
            }
        }

        public void RefreshOverlayLayout()
        {
            InvalidateMeasure();
        }
    }
}
