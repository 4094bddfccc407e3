/*
 * Orders the batch by each row's depth in the parent chain: it first maps every group id in the
 * batch to its parent id, then counts the steps up that map for each row and sorts by that count.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public partial class DeviceGroupsTableAdapter {
        /// <summary>
        /// Orders device group rows so that the database's parent reference holds at every write:
        /// added and modified groups after their parent group, deleted groups before theirs.
        /// </summary>
        protected DataRow[] PrepareForUpdate(DataRow[] dataRows) {
            var parents = new Dictionary<string, string>();
            foreach (DataRow row in dataRows) {
                // Deleted rows only expose their Original values, and reading Current from them
                // throws, so the version is chosen by row state here and again in depth.
                DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
                parents[(string)row["IDDeviceGroup", version]] = row["IDParentDeviceGroup", version] as string;
            }
            System.Func<DataRow, int> depth = row => {
                DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
                int level = 0;
                string parent;
                string id = (string)row["IDDeviceGroup", version];
                var seen = new HashSet<string> { id };
                // The walk stops at a null parent, at a parent outside this batch, or at an id
                // already seen, so a cycle A to B to A gives A depth 1 instead of looping.
                while (parents.TryGetValue(id, out parent) && parent != null && seen.Add(parent)) {
                    level++;
                    id = parent;
                }
                return level;
            };
            // With root R and child C, inserts go R then C and deletes go C then R; OrderBy is
            // stable, so rows of equal depth keep their batch order.
            return dataRows.Where(r => r.RowState != DataRowState.Deleted).OrderBy(depth)
                .Concat(dataRows.Where(r => r.RowState == DataRowState.Deleted).OrderByDescending(depth)).ToArray();
        }
    }
}
