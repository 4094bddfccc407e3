/*
 * Holds fixed assembly metadata as string constants with no logic; the abstract class only groups
 * them so other code can reference them.
 */
namespace VideoOS.Configuration
{
    using System;
    using System.Runtime.CompilerServices;

    internal abstract class AssemblyInfoClient
    {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        /// <summary>
        /// Version and FileVersion hold the same four parts as the separate constants above, joined
        /// with dots, but nothing here derives one from the other.
        /// </summary>
        public const string Version = "1.0.0.0";
        public const string FileVersion = "1.0.0.0";

        public const string Description = "VideoOS Management Client";
        public const string Comments = "";
        public const string Configuration = "Release";

        public const string FullDescription = "VideoOS Management Client";
    }
}
