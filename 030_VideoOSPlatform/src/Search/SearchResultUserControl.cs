using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Base class of the WPF user controls that show one search result. The host creates the
    /// control through a <see cref="SearchResultUserControlsPlugin"/>, calls <see cref="Init"/> with
    /// the result and <see cref="Close"/> when the control is no longer shown.
    /// </summary>
    public abstract class SearchResultUserControl : UserControl
    {
        private bool _isLoading;

        /// <summary>
        /// Fired when <see cref="IsLoading"/> changes.
        /// </summary>
        public event EventHandler IsLoadingChanged;

        /// <summary>
        /// Gets or sets whether the control is still fetching what it shows; the host shows a
        /// loading indicator meanwhile.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    IsLoadingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the margin the host gives its loading indicator over this control.
        /// </summary>
        public virtual Thickness DefaultLoadingVisualizationMargin { get; protected set; }

        /// <summary>
        /// Shows the given result.
        /// </summary>
        public abstract void Init(SearchResultData searchResultData);

        /// <summary>
        /// Called when the control is no longer shown; releases what Init took.
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
