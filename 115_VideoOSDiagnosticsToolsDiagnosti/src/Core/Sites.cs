// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Diagnostics.Tools.Core.MFASites
{
    /// <summary>A site of the system (a management server's machine) that can be analysed.</summary>
    [DataContract]
    public class Site : INotifyPropertyChanged
    {
        bool _isChecked;
        bool _isAvailable;

        [DataMember] public string Name { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value) return;
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                MFASitesManager.Instance.OnSiteCheckedChanged(this);
            }
        }

        /// <summary>Set once the site's information has been gathered.</summary>
        public bool IsAvailable
        {
            get { return _isAvailable; }
            set { _isAvailable = value; OnPropertyChanged(nameof(IsAvailable)); }
        }

        public bool IsVisible { get; set; } = true;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// The site tree the user picks from, the checked sites, and the sites under analysis.
    /// </summary>
    public class MFASitesManager
    {
        public static MFASitesManager Instance { get; } = new MFASitesManager();

        public ObservableCollection<Site> TreeViewItems { get; } = new ObservableCollection<Site>();
        public ObservableCollection<Site> SelectedItems { get; } = new ObservableCollection<Site>();
        public ObservableCollection<Site> SitesToAnalize { get; } = new ObservableCollection<Site>();
        public bool CreateNewSiteTree { get; set; } = true;

        /// <summary>The local machine as a site.</summary>
        public Site CreateHomeSite()
        {
            return new Site { Name = Environment.MachineName };
        }

        /// <summary>Builds the tree once: the home site (no federated hierarchy is read here).</summary>
        public Task CreateSiteTree()
        {
            if (CreateNewSiteTree)
            {
                TreeViewItems.Clear();
                TreeViewItems.Add(CreateHomeSite());
                CreateNewSiteTree = false;
            }
            return Task.FromResult(true);
        }

        internal void OnSiteCheckedChanged(Site site)
        {
            if (site.IsChecked && !SelectedItems.Contains(site)) SelectedItems.Add(site);
            else if (!site.IsChecked) SelectedItems.Remove(site);
        }

        /// <summary>Shows only the sites whose name holds the text.</summary>
        public void CheckValues(string text)
        {
            foreach (var site in TreeViewItems)
                site.IsVisible = string.IsNullOrEmpty(text) || site.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public void ChangeSelectionAll(bool isChecked)
        {
            foreach (var site in TreeViewItems.ToList())
                site.IsChecked = isChecked;
        }

        /// <summary>The sites under analysis: those of the gathered data, none available yet.</summary>
        public void CreateSelectedItemsList()
        {
            SitesToAnalize.Clear();
            foreach (var site in SystemData.GlobalSystemData.Instance.Keys)
                SitesToAnalize.Add(site);
        }

        public Site GetSelectedSite(string siteName)
        {
            return SitesToAnalize.FirstOrDefault(s => string.Equals(s.Name, siteName, StringComparison.OrdinalIgnoreCase));
        }

        public void UpdateSiteListItemAvailability(string siteName, bool isAvailable)
        {
            var site = GetSelectedSite(siteName);
            if (site != null) site.IsAvailable = isAvailable;
        }

        public void Clear()
        {
            TreeViewItems.Clear();
            SelectedItems.Clear();
            SitesToAnalize.Clear();
        }
    }
}
