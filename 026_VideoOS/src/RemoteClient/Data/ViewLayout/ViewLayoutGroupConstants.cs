using System;
using System.Collections.Generic;
using VideoOS.Event.Server.DRARIVEL;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    /// <summary>
    /// Ids of the aspect-ratio groups layouts belong to, with a localized name for each group.
    /// </summary>
    public class ViewLayoutGroupConstants
    {
        /// <summary>
        /// Filled once by the static constructor; adding an id twice would throw, so every group
        /// constant must be unique.
        /// </summary>
        protected static Dictionary<Guid, string> _predefinedLayoutGroups = new Dictionary<Guid, string>();

        /// <summary>
        /// Views which fit 4x3 (4:3) ratio steams
        /// </summary>
        public static string LayoutGroup4x3 = "7EB5B9CC-D56F-4785-BA72-4E71FADA8C6B";

        /// <summary>
        /// Views which fit 3x4 (4:3) ratio steams, but rotated vertically
        /// </summary>
        public static string LayoutGroup4x3Portrait = "E0199F86-4A16-4A1F-B655-8BE7B9DCA3E1";

        /// <summary>
        /// Views which fit 16x9 (16:9) ratio steams
        /// </summary>
        public static string LayoutGroup16x9 = "14C3A703-6835-4843-B18C-8DB95436A80C";

        /// <summary>
        /// Views which fit 9x16 (16:9) ratio steams, but rotated vertically
        /// </summary>
        public static string LayoutGroup16x9Portrait = "9F4A3B56-9A30-44B5-9C19-5E7421164F96";

        /// <summary>
        /// Views which fit any other imaginable ratio steams
        /// </summary>
        public static string LayoutGroupCustom = "9ABA35C0-6AE1-446f-8CCF-25B2208E14C9";

        /// <summary>
        /// Each string is parsed with new Guid, so a malformed constant makes this type fail to
        /// load. The name dictionary is keyed by the parsed Guid rather than by the string, so
        /// lookups do not depend on letter case.
        /// </summary>
        static ViewLayoutGroupConstants()
        {
            System.Reflection.Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _predefinedLayoutGroups.Add(new Guid(LayoutGroup16x9),
                                        Resources.ViewLayoutGroup16x9);

            _predefinedLayoutGroups.Add(new Guid(LayoutGroup16x9Portrait),
                                        Resources.ViewLayoutGroup16x9Portrait);

            _predefinedLayoutGroups.Add(new Guid(LayoutGroup4x3),
                                        Resources.ViewLayoutGroup4x3);

            _predefinedLayoutGroups.Add(new Guid(LayoutGroup4x3Portrait),
                                        Resources.ViewLayoutGroup4x3Portrait);

            _predefinedLayoutGroups.Add(new Guid(LayoutGroupCustom),
                                        Resources.ViewLayoutGroupCustom);
        }

        /// <summary>
        /// Returns the shared dictionary itself, so a change made by any caller is seen everywhere.
        /// </summary>
        public static Dictionary<Guid, string> PredefinedLayoutGroups => _predefinedLayoutGroups;
    }
}
