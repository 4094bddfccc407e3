/*
 * Holds shared assembly metadata as string and boolean constants for server components; a derived
 * class redeclares Title, Description and AssemblyVersion, and its values hide these when read
 * through the derived type.
 */
using System;
using System.Reflection;
namespace VideoOS.Central.Configuration
{
    internal abstract class AssemblyInfoServerBase
    {
        internal const string Title = "";
        internal const string Description = "";
        internal const string Company = "Contoso Video Ltd";
        internal const string Product = "Contoso VideoGuard Event Server";
        internal const string Copyright = "© Contoso Video. All rights reserved";
        internal const string Trademark = "";
        /// <summary>
        /// These four parts joined with dots give "3.0.2556.1", the FileVersion the derived class
        /// declares.
        /// </summary>
        internal const string MajorVersion = "3";
        internal const string MinorVersion = "0";
        internal const string BuildNumber = "2556";
        internal const string Revision = "1";
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string Culture = "";
        internal const Boolean DelaySign = false;

        protected AssemblyInfoServerBase()
        {
        }
    }
}
