namespace VideoOS.Configuration
{
    internal abstract class AssemblyInfoClientBase
    {
        public const string Title = "";
        public const string Description = "MeltaLio Central Client";
        public const string Company = "Fabrikam Vision";
        public const string Product = "MeltaLio Central Client";
        public const string Copyright = "Copyright © 2005-2010 Fabrikam Vision. All rights reserved";
        public const string Trademark = "";
        /// <summary>
        /// These are joined with dots to form the AssemblyVersion, here 3.7.0.0.
        /// </summary>
        public const string MajorVersion = "3";
        public const string MinorVersion = "7";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Culture = "";
        public const bool DelaySign = false;
        /// <summary>
        /// Joined with a backslash and KeyFileName to form the AssemblyKeyFile path.
        /// </summary>
        public const string KeyFileDirectory = "c:\\VideoOS\\Common";
        public const string KeyFileName = "videoos.snk";
    }
}
