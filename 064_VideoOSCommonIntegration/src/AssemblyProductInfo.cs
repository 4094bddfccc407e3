using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The product's version, as this assembly's version gives it.
    /// </summary>
    public static class AssemblyProductInfo
    {
        private static readonly Version ProductAssemblyVersion = typeof(AssemblyProductInfo).Assembly.GetName().Version;

        public static int Major => ProductAssemblyVersion.Major;

        public static int Minor => ProductAssemblyVersion.Minor;
    }
}
