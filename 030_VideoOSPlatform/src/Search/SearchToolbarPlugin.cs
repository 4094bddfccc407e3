using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// A plug-in that adds an action to the toolbar of the search results.
    /// </summary>
    public abstract class SearchToolbarPlugin
    {
        public abstract Guid Id { get; protected set; }

        public abstract string Name { get; protected set; }

        /// <summary>
        /// The search agent plug-ins whose results the action takes; empty (or null) for the results of all of them.
        /// </summary>
        public IEnumerable<Guid> SupportedSearchAgentPluginIds { get; protected set; }

        /// <summary>How the action's button behaves when the toolbar overflows.</summary>
        public ToolbarPluginOverflowMode ToolbarPluginOverflowMode { get; protected set; } = ToolbarPluginOverflowMode.AsNeeded;

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        /// <summary>Creates the instance that runs the action for one search window.</summary>
        public abstract SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance();
    }

    /// <summary>
    /// One instance of a search toolbar action: the title, tooltip and icon of its button, and whether it is enabled,
    /// each raising PropertyChanged when it changes.
    /// </summary>
    public abstract class SearchToolbarPluginInstance : INotifyPropertyChanged
    {
        private string _title;
        private string _tooltip;
        private VideoOSIconSourceBase _iconSource;
        private bool _enabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Tooltip
        {
            get => _tooltip;
            set => SetProperty(ref _tooltip, value);
        }

        public VideoOSIconSourceBase IconSource
        {
            get => _iconSource;
            set => SetProperty(ref _iconSource, value);
        }

        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        /// <summary>Runs the action on the selected results.</summary>
        public abstract ActivateResult Activate(IEnumerable<SearchResultData> searchResults);

        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
