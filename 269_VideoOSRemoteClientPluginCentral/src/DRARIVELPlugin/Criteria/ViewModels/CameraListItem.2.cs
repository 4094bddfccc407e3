/*
 * Wraps one camera's RegionSelection for a list view. Camera id and name come from the selection's
 * Item, and Threshold is stored in the shared selection object, so edits land in the filter value
 * that holds it. RegionSelected is computed from the mask, and the owning view model calls
 * NotifyRegionSelectedChanged after it rewrites the mask.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    public class CameraListItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid CameraId => RegionSelection.Item.FQID.ObjectId;

        public string CameraName => RegionSelection.Item.Name;

        public int Threshold
        {
            get => RegionSelection.Threshold;
            set
            {
                if (Equals(RegionSelection.Threshold, value))
                {
                    return;
                }
                
                RegionSelection.Threshold = value;
                
                // Threshold changes are announced only while the mask contains '0', so the view
                // model's threshold listener ignores edits on other cameras.
                if (RegionSelected)
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Computed on every read with no backing field, so it raises no change by itself; a null
        /// Mask throws here.
        /// </summary>
        public bool RegionSelected => RegionSelection.Mask.Contains("0");

        /// <summary>
        /// Smart search can be disabled on a per-camera basis if the appropriate ACLs are not granted. 
        /// </summary>
        public bool Enabled { get; }

        public RegionSelection RegionSelection { get; }

        public CameraListItem(RegionSelection regionSelection, bool enabled)
        {
            RegionSelection = regionSelection;
            Enabled = enabled;
        }

        public void NotifyRegionSelectedChanged()
        {
            OnPropertyChanged(nameof(RegionSelected));
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
