using System;
using System.Collections.Generic;
using System.Reflection;

using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Mappings
{
    /// <summary>
    /// Various function delegates that is applied when exporting server settings parameters
    /// For most parameters, a parameter contains the same value in OEM context as in the client context,
    /// in which case these mappers are irrelevant.
    /// </summary>
    public class ParamMappers
    {
        /// <summary>
        /// Masks any value to avoid sharing any password types
        /// </summary>
        /// <param name="arg1">unused</param>
        /// <param name="arg2">unused</param>
        /// <param name="arg3">unused</param>
        /// <returns>"********"</returns>
        public static string MaskValue(Dictionary<string, string> arg1, int arg2, string arg3)
        {
            // Constant mask that ignores its inputs, so neither the length nor the presence of the
            // real value is revealed.
            return "********";
        }

        /// <summary>
        /// Return a cameraname based on a guid
        /// </summary>
        /// <param name="properties">the current mobileserver parameters</param>
        /// <param name="index">current index</param>
        /// <param name="cameraId">Camera ID</param>
        /// <returns>The sanitized camera name, or null if not found</returns>
        public static string CameraMapper(Dictionary<string, string> properties, int index, string cameraId)
        {
            // The input is moved aside so that cameraId can double as the result, which stays null
            // if anything below fails.
            string guidStr = cameraId;
            cameraId = null;
            try
            {
                // An invalid GUID, an unknown camera, or a null item all end in the catch, giving
                // null. Characters <, > and ' become '_'.
                cameraId = Mobile.Portable.CharactersSanitizer.SanitizedCustom(VideoOS.Platform.Configuration.Instance.GetItem(new Guid(guidStr), Kind.Camera).Name, "<>\'", '_');
            }
            catch (Exception ex)
            {
                // Failures are logged only at Debug level, since a missing camera is treated as an
                // expected case.
                Mobile.Portable.Log.Log.Debug(MethodBase.GetCurrentMethod().Name, ex.Message);
            }
            return cameraId;
        }



    }
}
