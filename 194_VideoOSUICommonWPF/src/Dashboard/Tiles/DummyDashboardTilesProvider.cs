/*
 * Serves a fixed set of sample dashboard tiles through IDashboardTilesProviderCommon without any
 * back end. Both getters build new DashboardTile and EventSource objects on every call, so changes
 * a caller makes to one result never show up in the next. Only reading works: every member that
 * adds, updates, deletes or refreshes tiles, and both OnRefresh accessors, throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public class DummyDashboardTilesProvider : IDashboardTilesProviderCommon
    {
        /// <summary>
        /// Always true regardless of any state; no field backs it.
        /// </summary>
        public bool CustomizeTileAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Five server tiles. EventSource ids restart at 0 inside each tile, so an id is unique
        /// only within its own tile's list. The states cover Done, Paused, Timeout (twice) and
        /// Warning.
        /// </summary>
        public IEnumerable<DashboardTile> GetServerTiles()
        {
            return new List<DashboardTile>
                {
                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "CPU Usage", Id = 0 },
                            new EventSource { DisplayName = "Memory Available", Id = 1 },
                            new EventSource { DisplayName = "Free Space", Id = 2 },
                            new EventSource { DisplayName = "Retention Time", Id = 3 }
                        }, "Recording Servers", VideoOS.Common.Definition.State.Done, 1, 0, new ServerType(), 1),

                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "CPU Usage", Id = 0 },
                            new EventSource { DisplayName = "Memory Available", Id = 1 }
                        }, "Management Server", VideoOS.Common.Definition.State.Paused, 2, 0, new ServerType(), 2),

                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "CPU Usage", Id = 0 },
                            new EventSource { DisplayName = "Memory Available", Id = 1 }
                        }, "sql-server.example", VideoOS.Common.Definition.State.Timeout, 3, 0, new ServerType(), 3),

                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "Memory Available", Id = 0 }
                        }, "Mobile Server", VideoOS.Common.Definition.State.Warning, 4, 0, new ServerType(), 3),

                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "CPU Usage", Id = 0 },
                            new EventSource { DisplayName = "Memory Available", Id = 1 }
                        }, "Event Server Server", VideoOS.Common.Definition.State.Timeout, 5, 0, new ServerType(), 4)
                };
        }

        /// <summary>
        /// Two camera tiles, one Done and one Timeout, with event sources again numbered from 0 per
        /// tile; the argument after the second number is 1 here and 0 in the server tiles.
        /// </summary>
        public IEnumerable<DashboardTile> GetCamerasTiles()
        {
            return new List<DashboardTile>
                {
                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "Live FPS", Id = 0 },
                            new EventSource { DisplayName = "Recording FPS", Id = 1 },
                            new EventSource { DisplayName = "Used Space", Id = 2 },
                        }, "Parking lot 12", VideoOS.Common.Definition.State.Done, 6, 1, new ServerType(), 1),

                    new DashboardTile(new List<EventSource>
                        {
                            new EventSource { DisplayName = "Used Space", Id = 0 }
                        }, "All Cameras", VideoOS.Common.Definition.State.Timeout, 7, 1, new ServerType(), 2)
                };
        }

        public void AddNewTile(DashboardTile newTile)
        {
            throw new NotImplementedException();
        }

        public void UpdateTile(DashboardTile updatedTile)
        {
            throw new NotImplementedException();
        }

        public void DeleteTile(DashboardTile deletedTile)
        {
            throw new NotImplementedException();
        }

        public void AddNewTile(DashboardTile newTile, IConfigurableEntity selection)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The optional update argument defaults to true, but the body throws before anything reads
        /// it.
        /// </summary>
        public void UpdateTile(DashboardTile updatedTile, IConfigurableEntity selection, bool update = true)
        {
            throw new NotImplementedException();
        }

        public void Refresh(UpdateCategory category)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Explicit interface event: it can only be reached through an
        /// IDashboardTilesProviderCommon reference, and both subscribing and unsubscribing throw,
        /// so code that attaches to OnRefresh fails when it is given this provider.
        /// </summary>
        event EventHandler<RefreshEventArgs> IDashboardTilesProviderCommon.OnRefresh
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
    }
}
