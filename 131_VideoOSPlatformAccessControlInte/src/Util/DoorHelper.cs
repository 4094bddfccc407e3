using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// The class provides helpers for doors; the event server's access-control domain (182) calls them
    /// as extension methods of the units and systems.
    /// </summary>
    public static class DoorHelper
    {

        /// <summary>
        /// Get all door units
        /// </summary>
        /// <param name="accessControlSystemManager"></param>
        /// <returns>IEnumerable<AccessControlUnit></returns>
        public static IEnumerable<AccessControlUnit> GetDoorUnits(this AccessControlSystemManager accessControlSystemManager)
        {
            if (accessControlSystemManager == null)
            {
                // A null manager yields an empty list rather than an exception, so callers can
                // enumerate the result without checking.
                return new List<AccessControlUnit>();
            }

            // The result is a lazy cast; each returned element must be an AccessControlUnit or
            // enumeration throws at that element.
            return accessControlSystemManager.GetAccessControlElements(CategoryHandler.CategoryUnitTypesDoor, typeof(AccessControlUnit)).Cast<AccessControlUnit>();
        }
        /// <summary>
        /// Get all door units
        /// </summary>
        /// <param name="accessControlSystemManagers"></param>
        /// <returns>List<AccessControlUnit></returns>
        public static IEnumerable<AccessControlUnit> GetDoorUnits(IEnumerable<AccessControlSystemManager> accessControlSystemManagers)
        {
            if (accessControlSystemManagers == null)
            {
                return new List<AccessControlUnit>();
            }

            List<AccessControlUnit> doorUnits = new List<AccessControlUnit>();

            foreach (AccessControlSystemManager accessControlSystemManager in accessControlSystemManagers)
            {
                // The per-manager results are copied into one list here, so the combined result is
                // evaluated once and not lazily.
                doorUnits.AddRange(GetDoorUnits(accessControlSystemManager));
            }

            return doorUnits;
        }

        /// <summary>
        /// Check is a door
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>bool</returns>
        public static bool IsDoorUnit(this AccessControlUnit accessControlUnit)
        {
            // A null unit or a unit without a type counts as not being a door.
            if (accessControlUnit?.AccessControlType == null)
            {
                return false;
            }

            // A unit is a door if any of its type's categories is among the door categories.
            return accessControlUnit.AccessControlType.Categories.Intersect(CategoryHandler.CategoryUnitTypesDoor).Any();
        }

        /// <summary>
        /// Check is an access point
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>bool</returns>
        public static bool IsAccessPointUnit(AccessControlUnit accessControlUnit)
        {
            if (accessControlUnit?.AccessControlType == null)
            {
                return false;
            }

            return accessControlUnit.AccessControlType.Categories.Intersect(CategoryHandler.CategoryUnitTypesAccessPoint).Any();
        }

        /// <summary>
        /// Check is a door or door descendant
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>bool</returns>
        public static bool IsDoorOrDoorDescendantUnit(AccessControlUnit accessControlUnit)
        {
            // True for the door itself and for any unit below it, since the ancestor walk starts
            // at the unit passed in.
            return GetDoorAncestorUnit(accessControlUnit) != null;
        }

        /// <summary>
        /// Get door for door or door decendant
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>The AccessControlUnit that represents the door. Return null if no door was found.</returns>
        public static AccessControlUnit GetDoorAncestorUnit(this AccessControlUnit accessControlUnit)
        {
            // Walks up through Parent links and returns the nearest door, which is the unit itself
            // if it is a door. Null input or reaching the root without a door gives null.
            while(accessControlUnit != null)
            {
                if (IsDoorUnit(accessControlUnit))
                {
                    return accessControlUnit;
                }

                accessControlUnit = accessControlUnit.Parent;
            }

            return null;
        }

        /// <summary>
        /// Gets all doors units and access points
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>IEnumerable<AccessControlUnit></returns>
        public static IEnumerable<AccessControlUnit> GetAllDoorAccessPointUnits(this AccessControlUnit accessControlUnit)
        {
            List<AccessControlUnit> accessPointUnits = new List<AccessControlUnit>();

            // Only direct children of a door are checked, so access points nested deeper are not
            // returned. A unit that is not a door gives an empty list.
            if (IsDoorUnit(accessControlUnit))
            {
                foreach (AccessControlUnit child in accessControlUnit.Children)
                {
                    if(IsAccessPointUnit(child))
                    {
                        accessPointUnits.Add(child);
                    }
                }
            }

            return accessPointUnits;
        }

        /// <summary>
        /// Gets all door decendant units
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>IEnumerable<AccessControlUnit></returns>
        public static IEnumerable<AccessControlUnit> GetAllDoorDecendantUnits(this AccessControlUnit accessControlUnit)
        {
            List<AccessControlUnit> accessControlUnits = new List<AccessControlUnit>();

            if (IsDoorUnit(accessControlUnit))
            {
                // The door itself is the first entry in the result, followed by all of its
                // descendants in depth-first order.
                AddUnitAndChildsRecursive(accessControlUnit, accessControlUnits);
            }

            return accessControlUnits;
        }

        private static void AddUnitAndChildsRecursive(AccessControlUnit accessControlUnit, List<AccessControlUnit> accessControlUnits)
        {
            accessControlUnits.Add(accessControlUnit);

            // Children may be null here, whereas the other walks in this class enumerate Children
            // without checking.
            if (accessControlUnit.Children != null)
            {
                foreach (AccessControlUnit accessControlUnitChild in accessControlUnit.Children)
                {
                    AddUnitAndChildsRecursive(accessControlUnitChild, accessControlUnits);
                }
            }
        }

        /// <summary>
        /// Gets all descendant door units
        /// </summary>
        /// <param name="accessControlUnit"></param>
        /// <returns>IEnumerable<AccessControlUnit></returns>
        public static IEnumerable<AccessControlUnit> GetDescendantDoorUnits(AccessControlUnit accessControlUnit)
        {
            // A door is returned without searching below it, so doors nested inside a door are not
            // reported. The result is lazy and is evaluated recursively on each enumeration.
            if (IsDoorUnit(accessControlUnit))
            {
                yield return accessControlUnit;
            }
            else
            {
                foreach (AccessControlUnit unit in accessControlUnit.Children)
                {
                    foreach (AccessControlUnit doorUnit in GetDescendantDoorUnits(unit))
                    {
                        yield return doorUnit;
                    }
                }
            }
        }
    }
}
