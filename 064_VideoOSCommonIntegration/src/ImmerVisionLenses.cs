using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides access to the knowledge of available Immervision panomorph lenses 
    /// </summary>
    public static class ImmerVisionLenses
    {
        private static IReadOnlyList<ImmerVisionLensDescription> lenses;
        private static readonly object lockObj = new object();

        /// <summary>
        /// The possible panomorph lenses as defined in the Immervision SDK.
        /// </summary>
        public static IReadOnlyList<ImmerVisionLensDescription> Lenses
        {
            get
            {
                // The lock makes the native list load only once even when several threads ask at
                // the same time; later calls return the cached list.
                lock (lockObj)
                {
                    if (lenses == null)
                    {
                        // A generic panomorph entry is always first, so the list is never empty
                        // even when the native count is zero.
                        var tempLenses = new List<ImmerVisionLensDescription>();
                        //Add default panomorph lens profile
                        tempLenses.Add(new ImmerVisionLensDescription("Panomorph", "Generic"));
                        var count = NativeMethods.StaticGetLensDescriptionCount();
                        var ptr = NativeMethods.StaticGetLensDescription();
                        var szOfProfileStruct = Marshal.SizeOf<NativeMethods.SLensDescription>();

                        for (int sPos = 0; sPos < count; sPos++)
                        {
                            // Each native entry sits one structure size after the previous one;
                            // entry 2 of a 16-byte struct starts at ptr + 32.
                            var ldParamsi = new IntPtr(ptr.ToInt64() + sPos * szOfProfileStruct);
                            var stu = (NativeMethods.SLensDescription)Marshal.PtrToStructure(ldParamsi, typeof(NativeMethods.SLensDescription));

                            // Strings are copied from native memory here, so the managed list does
                            // not depend on the native pointers afterwards.
                            string name = Marshal.PtrToStringAnsi(stu.Name);
                            string rpl = Marshal.PtrToStringAnsi(stu.RPL);

                            tempLenses.Add(new ImmerVisionLensDescription(name, rpl));
                        }
                        // Assigned only after the whole list is built, so callers never see a
                        // partly filled list.
                        lenses = tempLenses;
                    }

                    return lenses;
                }
            }
        }

        /// <summary>
        /// Merge the lens profile descriptions with the hardware profiles.
        /// </summary>
        /// <param name="immerVisionLenses"> The two collections of</param>
        /// <returns>A collection of lens profiles that is the union of all of the lenses from all products.
        /// These will have their field of views and camera parameters values retrieved from the pluginDataProfiles</returns>
        public static IReadOnlyCollection<LensProfile> MergeProfiles(IReadOnlyCollection<ImmerVisionLensDescription> immerVisionLenses, 
            IReadOnlyCollection<LensProfile> pluginDataProfiles)
        {
            if (immerVisionLenses == null)
            {
                throw new ArgumentNullException(nameof(immerVisionLenses));
            }
            if (pluginDataProfiles == null)
            {
                throw new ArgumentNullException(nameof(pluginDataProfiles));
            }
            
            // The result follows the order of immerVisionLenses, one profile per lens, whether or
            // not a plugin profile matched.
            var lensProfiles = new List<LensProfile>();

            foreach (var lens in immerVisionLenses)
            {
                //Get profile name and ImageRPL
                var immerVisionProfile = new ImmerVisionLensDescription(lens.Name, lens.LensProfile);
                //Make a default profile
                var immerVisionLensProfile = new LensProfile(lens.LensProfile, lens.Name, 180); //Default value for FOV
                // The first plugin profile with both the same name and the same lens number wins;
                // others with that pair are ignored.
                foreach (var profile in pluginDataProfiles)
                {
                    if (profile.Name == immerVisionProfile.Name && profile.RegisteredPanomorphLensNumber == immerVisionProfile.LensProfile)
                    {
                        //Get FOV now that we know the profiles match
                        immerVisionLensProfile = new LensProfile(lens.LensProfile, lens.Name, profile.FieldOfView);
                        break;
                    }
                }
                // Lenses with no match keep the 180 field of view default.
                lensProfiles.Add(immerVisionLensProfile);

            }
            return lensProfiles;
        }
    }
}
