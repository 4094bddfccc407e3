using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    #region Public Class VmoDRARIVELHelper - Call these functions when you need to display a DRARIVEL oject tree ------------------------
    /// <summary>
    /// Helperclass to populate DRARIVEL object into tree
    /// </summary>
    public static class VmoDRARIVELHelper
    {
        /// <summary>
        /// Returns filtered list of DRARIVEL object groups
        /// </summary>
        /// <param name="parentObjectGroupId"></param>
        /// <param name="drarivelFilters"></param>
        /// <returns></returns>
        public static IEnumerable<DRARIVELObjectGroup> GetObjectGroups(Guid parentObjectGroupId,
                                                     IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            List<DRARIVELObjectGroup> l = new List<DRARIVELObjectGroup>();
            // An empty parent id means the top-level groups on the management server.
            if (parentObjectGroupId == Guid.Empty)
            {
                foreach (DRARIVELObjectGroup moi in StaticApp.App.VmoClient.ManagementServer.DRARIVELObjectGroups)
                {
                    // Groups are checked against the filters by kind only. Passing Guid.Empty as
                    // the subkind skips the subkind filtering.
                    if (ValidateKind(moi.Kind, Guid.Empty, drarivelFilters)) l.Add(moi);
                }
            }
            else
            {
                // If the parent id is unknown, the method returns an empty list rather than null.
                var parent = StaticApp.App.VmoClient.Repositories.GetObjectById<DRARIVELObjectGroup>
                                                    (parentObjectGroupId, false);
                if (parent != null)
                {
                    foreach (DRARIVELObjectGroup moi in parent.DRARIVELObjectGroups)
                    {
                        if (ValidateKind(moi.Kind, Guid.Empty, drarivelFilters)) l.Add(moi);
                    }
                }
            }
            return l;
        }
        /// <summary>
        /// Returns filtered list of DRARIVEL objects
        /// </summary>
        /// <param name="parentObjectGroupId"></param>
        /// <param name="drarivelFilters"></param>
        /// <returns></returns>
        public static IEnumerable<DRARIVELObject> GetObjects(Guid parentObjectGroupId,
                                           IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            List<DRARIVELObject> l = new List<DRARIVELObject>();
            // Unlike GetObjectGroups, an empty parent id has no special meaning here. It is looked
            // up like any other id.
            var parent = StaticApp.App.VmoClient.Repositories.GetObjectById<DRARIVELObjectGroup>
                                                (parentObjectGroupId, false);
            if (parent != null)
            {
                foreach (DRARIVELObject moi in parent.DRARIVELObjects)
                {
                    // Objects are filtered on both kind and subkind.
                    if (ValidateKind(moi.Kind, moi.SubKind, drarivelFilters)) l.Add(moi);
                }
            }
            return l;
        }
        /// <summary>
        /// Returns DRARIVEL object group with given object group id
        /// </summary>
        /// <param name="objectGroupId"></param>
        /// <param name="drarivelFilters"></param>
        /// <returns></returns>
        public static DRARIVELObjectGroup GetObjectGroup(Guid objectGroupId,
                                                    IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            try
            {
                var mog = StaticApp.App.VmoClient.Repositories.GetObjectById<DRARIVELObjectGroup>(objectGroupId, false);
                if (mog != null &&
                    ValidateKind(mog.Kind, Guid.Empty, drarivelFilters)) return mog;
            }
            catch (VmoException) // Just in case
            {
                // This object is already absent in VMOServer - just don't add it to the "wish" list
            }
            // Returns null when the group is missing, filtered out, or the lookup raised a
            // VmoException.
            return null;
        }
        /// <summary>
        /// Returns DRARIVEL object with given object id
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="drarivelFilters"></param>
        /// <returns></returns>
        public static DRARIVELObject GetObject(Guid objectId,
                                                    IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            try
            {
                var mo = StaticApp.App.VmoClient.Repositories.GetObjectById<DRARIVELObject>(objectId, false);
                if (mo != null &&
                    ValidateKind(mo.Kind, Guid.Empty, drarivelFilters)) return mo;
            }
            catch (VmoException) // Just in case
            {
                // This object is already absent in VMOServer - just don't add it to the "wish" list
            }
            return null;
        }

        /// <summary>
        /// A null or empty filter list accepts everything. Otherwise an item passes if some filter
        /// has the same kind and one of these holds: the subkind is empty, the filter lists no
        /// subkinds, or the filter lists this subkind. For example, filter {Kind A, SubKinds [S1]}
        /// passes (A, S1) and (A, empty) but rejects (A, S2) and (B, S1).
        /// </summary>
        private static bool ValidateKind(Guid kind, Guid subKind, IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            if (drarivelFilters == null || !drarivelFilters.Any()) return true;

            foreach (DRARIVELFilter mf in drarivelFilters)
            {
                if (mf.Kind == kind)
                {
                    if (subKind == Guid.Empty)
                    {
                        return true; // Own test object group does not have a subkind nor does it require one.
                    }
                    if (mf.SubKinds == null || !mf.SubKinds.Any())
                    {
                        return true;
                    }
                    if (mf.SubKinds.Contains(subKind))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
    #endregion
}
