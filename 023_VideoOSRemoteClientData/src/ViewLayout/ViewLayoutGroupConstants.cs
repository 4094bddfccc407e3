/*
 * Maps the Guids of the five built-in layout groups to localized names taken from the resources.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VideoOS.RemoteClient.Data.Properties;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    /// <summary>
    /// Defines constants for Layout Groups
    /// </summary>
    public class ViewLayoutGroupConstants
    {
        /// <summary>
        /// The ids are kept as strings and parsed by the static constructor. Guid.ToString()
        /// produces lowercase, so compare a Guid with these ids by parsing them, not by an ordinal
        /// string comparison.
        /// </summary>
        public static string LayoutGroup4x3 = "7EB5B9CC-D56F-4785-BA72-4E71FADA8C6B";

        public static string LayoutGroup4x3Portrait = "E0199F86-4A16-4A1F-B655-8BE7B9DCA3E1";
        public static string LayoutGroup16x9 = "14C3A703-6835-4843-B18C-8DB95436A80C";
        public static string LayoutGroup16x9Portrait = "9F4A3B56-9A30-44B5-9C19-5E7421164F96"; 
        public static string LayoutGroupCustom = "9ABA35C0-6AE1-446f-8CCF-25B2208E14C9";

        /// <summary>
        /// Filled once by the static constructor. It is shared and mutable, so any caller that
        /// edits PredefinedLayoutGroups changes it for everyone.
        /// </summary>
        protected static Dictionary<Guid, string> _predefinedLayoutGroups = new Dictionary<Guid, string>();

        /// <summary>
        /// Runs once before the first member access, so reassigning a public id string afterwards
        /// does not change the dictionary. Add throws if two ids parse to the same Guid.
        /// </summary>
        static ViewLayoutGroupConstants()
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            
            _predefinedLayoutGroups.Add(new Guid(LayoutGroup16x9), Resources.ViewLayoutGroup16x9);
            _predefinedLayoutGroups.Add(new Guid(LayoutGroup16x9Portrait), Resources.ViewLayoutGroup16x9Portrait);
            _predefinedLayoutGroups.Add(new Guid(LayoutGroup4x3), Resources.ViewLayoutGroup4x3);
            _predefinedLayoutGroups.Add(new Guid(LayoutGroup4x3Portrait), Resources.ViewLayoutGroup4x3Portrait);
            _predefinedLayoutGroups.Add(new Guid(LayoutGroupCustom), Resources.ViewLayoutGroupCustom);
        }


        /// <summary>
        /// List of pre-defined layout groups.  
        /// [Id] - Name
        /// </summary>
        public static Dictionary<Guid, string> PredefinedLayoutGroups => _predefinedLayoutGroups;

    }
}
