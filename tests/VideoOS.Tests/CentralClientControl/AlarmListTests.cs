/*
 * Builds a client environment with a load filter that lets everything through and fills a
 * DisplayGridControl with AlarmDisplayGridItem rows. It then checks which alarm keys survive the
 * criteria passed to SetFilter. The criterion strings come from AlarmFilterSettings built on the
 * client's shared GUI data, so state texts match the client's resources. The dictionary keys pick
 * the criterion: -1 for the camera filter, -2 for states, -3 and -4 for the start and end of the
 * period.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.Alarm;
using VideoOS.Central.ClientControl.Dialogs.Management;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Alarm;
using Xunit;

namespace VideoOS.Tests.CentralClientControl
{
    /// <summary>
    /// The Central client's alarm list (232): the grid shows the alarms that the load filter and
    /// the operator's view filter (states, camera or server, period) let through, with the state
    /// texts of the client's resources.
    /// </summary>
    public class AlarmListTests
    {
        /// <summary>
        /// Two server ids let the same camera name appear on different servers.
        /// </summary>
        private static readonly Guid ServerA = Guid.NewGuid();
        private static readonly Guid ServerB = Guid.NewGuid();

        private static SharedGUIdata NewClient()
        {
            var env = new EnvContainer();
            env.sharedGUIdata = new SharedGUIdata("VideoOS.Central.ClientControl");
            // Each client gets a new random folder ending in a separator as its ServerData
            // directory, so the tests share no stored data.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            env.serverData = new ServerData(dir, null);
            // As the alarm grid sets it up: every alarm time, all servers.
            env.serverData.loadFilter.startTimeTick = 1;
            env.serverData.loadFilter.endTimeTick = long.MaxValue;
            env.serverData.loadFilter.loadAll = true;
            return env.sharedGUIdata;
        }

        private static AlarmInfo Alarm(long key, Guid server, string camera, AlarmInfo.stateEnum state, DateTime time)
        {
            // Only key, server, camera, state and time vary between alarms. The server's id string
            // also serves as its name, and the other constructor arguments are fixed.
            return new AlarmInfo(1, key, server, server.ToString(), camera, "Motion", "alarm " + key, 2, time.Ticks, time.Ticks,
                state, "", new Hashtable(), 0, 0);
        }

        /// <summary>
        /// Reads Items(i) until it returns null, so the grid's visible items must be numbered from
        /// 0 without gaps. The keys are sorted so the assertions do not depend on row order.
        /// </summary>
        private static List<long> Shown(DisplayGridControl grid)
        {
            var keys = new List<long>();
            for (int i = 0; grid.Items(i) != null; i++)
                keys.Add(((IDisplayGridItem)grid.Items(i)).GetKey());
            keys.Sort();
            return keys;
        }

        private static DisplayGridControl Grid(params AlarmInfo[] alarms)
        {
            var grid = new DisplayGridControl();
            foreach (AlarmInfo ai in alarms)
                grid.Add(new AlarmDisplayGridItem(ai));
            return grid;
        }

        [Fact]
        public void ViewFilterShowsTheChosenStatesOfTheChosenCamera()
        {
            SharedGUIdata shared = NewClient();
            DateTime now = DateTime.Now;
            var grid = Grid(
                Alarm(1, ServerA, "cam1", AlarmInfo.stateEnum.NEW, now),
                Alarm(2, ServerA, "cam1", AlarmInfo.stateEnum.CLOSED, now),
                Alarm(3, ServerA, "cam2", AlarmInfo.stateEnum.NEW, now),
                Alarm(4, ServerB, "cam1", AlarmInfo.stateEnum.INPROGRESS, now));

            Assert.Equal("New", shared.GetStateText(AlarmInfo.stateEnum.NEW));
            var settings = new AlarmFilterSettings(shared)
            {
                StateChoice = new ArrayList { shared.GetStateText(AlarmInfo.stateEnum.NEW), shared.GetStateText(AlarmInfo.stateEnum.INPROGRESS) },
                CameraChoice = new VideoOS.Central.Shared.Info.ItemID(VideoOS.Central.Shared.Info.ItemType.camera, "cam1"),
            };
            // Alarm 2 is dropped because it is closed, and alarm 3 because it is on cam2. Alarm 4
            // passes although it is on the other server, because the camera choice names only the
            // camera and no server.
            grid.SetFilter(new Dictionary<int, string> { { -2, settings.StateFilter }, { -1, settings.CameraFilter } });

            Assert.Equal(new List<long> { 1, 4 }, Shown(grid));
        }

        [Fact]
        public void PeriodAndAlarmTreeNodeNarrowTheList()
        {
            SharedGUIdata shared = NewClient();
            DateTime now = DateTime.Now;
            var grid = Grid(
                Alarm(1, ServerA, "cam1", AlarmInfo.stateEnum.NEW, now.AddDays(-2)),
                Alarm(2, ServerA, "cam1", AlarmInfo.stateEnum.NEW, now),
                Alarm(3, ServerA, "cam1", AlarmInfo.stateEnum.ONHOLD, now));
            // The period runs from one day ago to one minute ahead. Alarm 1, two days old, falls
            // outside it, while alarms 2 and 3, stamped now, fall inside.
            var settings = new AlarmFilterSettings(shared) { PeriodStartChoice = now.AddDays(-1).Ticks, PeriodEndChoice = now.AddMinutes(1).Ticks };

            grid.SetFilter(new Dictionary<int, string> { { -3, settings.DateFilter }, { -4, settings.DateEndFilter } });
            Assert.Equal(new List<long> { 2, 3 }, Shown(grid));

            // A state node of the alarm tree names its state (the grid's "other" criterion).
            grid.SetFilter(new Dictionary<int, string> { { -2, AlarmInfo.stateEnum.ONHOLD.ToString() } });
            // Here the state criterion is the enum's own name, not the resource text that the view
            // filter used above.
            Assert.Equal(new List<long> { 3 }, Shown(grid));
        }
    }
}
