using System;
using System.Reflection;
using VideoOS.Configuration;
using VideoOS.Log;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Class holding the assembly information.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// <para>Major version.</para>
        /// </summary>
        public const string MajorVersion = "1";
        /// <summary>
        /// <para>Minor version.</para>
        /// </summary>
        public const string MinorVersion = "0";
        /// <summary>
        /// <para>Build number.</para>
        /// </summary>
        public const string BuildNumber = "0";
        /// <summary>
        /// <para>Revision.</para>
        /// </summary>
        public const string Revision = "0";

        /// <summary>
        /// <para>Version.</para>
        /// </summary>
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        /// <summary>
        /// <para>File version.</para>
        /// </summary>
		public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
                
        /// <summary>
        /// <para>Assembly description.</para>
        /// </summary>
        public const string Description = "Application Component";
        /// <summary>
        /// <para>Assembly comments.</para>
        /// </summary>
        public const string Comments = "";
        /// <summary>
        /// <para>Assembly configuration type.</para>
        /// </summary>
        public const string Configuration = "Release";

        /// <summary>
        /// <para>Full assembly description.</para>
        /// </summary>
		public const string FullDescription = "Application Component";

    }
}
