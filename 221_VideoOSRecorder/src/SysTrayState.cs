/*
 * Reports whether the recorder's database is rebuilding: false while no media database manager
 * exists, otherwise whatever the manager says about any storage rebuilding.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class SysTrayState
    {
        private Recorder recorder;

        public SysTrayState(Recorder recorder)
        {
            if (recorder == null)
                throw new ArgumentNullException("recorder");

            this.recorder = recorder;
        }

        public bool IsDatabaseRebuilding
        {
            get
            {
                if (recorder.MediaDbManager == null)
                {
                    return false;
                }
                return recorder.MediaDbManager.IsAnyStorageRebuilding();
            }
        }
    }
}
