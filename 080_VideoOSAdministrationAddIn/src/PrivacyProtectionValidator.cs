using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Accepts zero, one or two masking methods; any set of three or more is rejected.
    /// </summary>
    internal static class PrivacyProtectionValidator
    {
        /// <summary>
        /// Validates the collection of masking methods.
        /// </summary>
        /// <param name="methods">The collection of masking methods.</param>
        /// <returns><c>true</c> if the given collection is a valid set of masking methods; otherwise, <c>false</c>.</returns>
        public static bool ValidateMethods(IEnumerable<MaskingMethod> methods)
        {
            // No methods provided;
            if (methods.Count() == 0)
            {
                // An empty set counts as valid, so a camera with no masking configured passes.
                return true;
            }

            // Check single cases;
            if (methods.Count() == 1)
            {
                // A single method is valid in either role, as long as its Removable and
                // IncludedInMotionDetection flags agree with that role.
                var singleMethod = methods.First();
                return 
                    IsValidPermanent(singleMethod) || 
                    IsValidRemovable(singleMethod);
            }

            // Check pair of methods;
            if (methods.Count() == 2)
            {
                // Two methods of the same kind leave one lookup null, and the null check in the
                // helpers then fails the pair. So a valid pair always has one permanent and one
                // removable mask.
                var permamentMethod = methods.Where(mask => !mask.Removable).FirstOrDefault();
                var removableMethod = methods.Where(mask => mask.Removable).FirstOrDefault();
                return 
                    IsValidPermanent(permamentMethod) && 
                    IsValidRemovable(removableMethod);
            }

            // Fallback;
            return false;
        }

        /// <summary>
        /// A permanent mask must be excluded from motion detection.
        /// </summary>
        private static bool IsValidPermanent(MaskingMethod method)
        {
            return
                method != null && 
                method.Removable == false && 
                method.IncludedInMotionDetection == false;
        }

        /// <summary>
        /// A removable mask must stay included in motion detection. This is the opposite rule to
        /// the permanent mask.
        /// </summary>
        private static bool IsValidRemovable(MaskingMethod method)
        {
            return
                method != null &&
                method.Removable &&
                method.IncludedInMotionDetection;
        }
    }
}
