// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Threading
{
    /// <summary>Gathers each site's information in turn and tells when a site's is there.</summary>
    public class SystemConfigurationThreading
    {
        public class SiteInformationAvailableEventArgs : EventArgs
        {
            public string SiteName { get; set; }
        }

        public event EventHandler<SiteInformationAvailableEventArgs> OnSiteInformationAvailable;

        public void Run()
        {
            foreach (var pair in GlobalSystemData.Instance.ToList())
            {
                Logger.Logger.LogInfo("Gathering information of site {0}", pair.Key.Name);
                pair.Value.Collect();
                OnSiteInformationAvailable?.Invoke(this, new SiteInformationAvailableEventArgs { SiteName = pair.Key.Name });
            }
        }
    }

    /// <summary>Collects what the log collector page selected into the zip archive.</summary>
    public class InformationCollectorThreading
    {
        public event EventHandler OnInformationCollectionCompleted;

        public Exception Exception { get; private set; }

        public bool IsInformationGatheringCompleted { get; private set; }

        public void Run()
        {
            try
            {
                ZipArchiveCreator.Instance.CreateArchive();
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Error collecting information: {0}", ex);
                Exception = ex;
            }
            IsInformationGatheringCompleted = true;
            OnInformationCollectionCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
