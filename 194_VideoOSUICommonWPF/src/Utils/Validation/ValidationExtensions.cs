using System;
using System.Linq;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Utils.Validation
{
    /// <summary>
    /// Extensions offering more validations of objects
    /// </summary>
    public static class ValidationExtensions
    {
        /// <summary>
        /// Extension method that performs checking if a call-though VMO failed. Returns true when failed.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resultFromCall"></param>
        /// <returns></returns>
        public static bool CallThroughVMOFailed<T>(this Tuple<bool, T> resultFromCall)
        {
            // Item1 is negated, so this reports failure exactly when Item1 is false, the
            // same sense as the check in SafeGetResultFromVMOCall.
            return !resultFromCall.Item1;
        }

        /// <summary>
        /// Extractes the return value from a VMO call, if the call didn't fail.
        /// If the call failed an exception will be thrown.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resultFromCall"></param>
        /// <returns></returns>
        public static T SafeGetResultFromVMOCall<T>(this Tuple<bool, T> resultFromCall)
        {
            // A null tuple is rejected before Item1 is read.
            resultFromCall.NullCheck();

            // Here a false Item1 counts as failure, so Item2 is returned only when Item1 is true.
            if (!resultFromCall.Item1)
            {
                throw new InvalidOperationException("Attempt to use VMO return value from call that failed");
            }

            return resultFromCall.Item2;
        }


        /// <summary>
        /// Converts an entity (sort of) type to a tile type. For now merely a conversions from camera types to the camera tile type
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static int TileTypeFromEntity(this ConfigurableEntityCategory category)
        {
            // HasFlag matches if any one of the camera flags is set, so a mask combining a camera
            // flag with server flags still maps to the camera tile type 1.
            if (new[] { ConfigurableEntityCategory.Camera, ConfigurableEntityCategory.CameraGroup, ConfigurableEntityCategory.CameraGrouping }
                .Any(c => category.HasFlag(c)))
            {
                return 1;
            }
            // Every category without a camera flag, including None, maps to tile type 0.
            return 0;
        }

    }
}
