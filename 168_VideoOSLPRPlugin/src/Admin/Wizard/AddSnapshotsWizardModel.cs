/*
 * Holds the state of the add-snapshots wizard, which is the camera, country module names and
 * current snapshots, moved between pages on each change.
 */
using System.Collections.ObjectModel;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    internal class AddSnapshotsWizardModel
    {
        public Item CameraItem { get; set; }
        public Collection<string> CountryModules { get; set; }
        public Collection<Snapshot> Snapshots { get; set; }
    }
}
