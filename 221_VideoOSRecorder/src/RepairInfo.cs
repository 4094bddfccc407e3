/*
 * Repair progress of a media database. It defaults to not repairing, progress 0 and
 * DateTime.MinValue, or is copied field by field from a database RepairStatus by Convert.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class RepairInfo
    {
        public bool IsRepairing { get; private set; }
        public int Progress { get; private set; }
        public DateTime BeginTime { get; private set; }

        public RepairInfo()
        {
            IsRepairing = false;
            Progress = 0;
            BeginTime = DateTime.MinValue;
        }

        public static RepairInfo Convert(VideoOS.Database.RepairStatus repairStatus)
        {
            // The private setters are reachable from this object initializer because Convert is
            // inside the class.
            RepairInfo repairInfo = new RepairInfo
            {
                IsRepairing = repairStatus.IsRepairing,
                Progress = repairStatus.Progress,
                BeginTime = repairStatus.BeginTime
            };

            return repairInfo;
        }
    }
}
