/*
 * Pairs one building with a sequence of levels as a plain holder; the full constructor rejects a
 * null building or level sequence, while the empty constructor leaves both properties null.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.Extensions;

namespace VideoOS.EventServer.GisMap.Services.Clustering {

    public class BuildingInfo {

        public BuildingInfo() {
        }

        public BuildingInfo(IBuilding building, System.Collections.Generic.IEnumerable<ILevel> levels) {
            building.ValidateNotNull(nameof(building));
            levels.ValidateNotNull(nameof(levels));
            Building = building;
            Levels = levels;
        }

        public IBuilding Building { get; }
        public System.Collections.Generic.IEnumerable<ILevel> Levels { get; }

    }

}
