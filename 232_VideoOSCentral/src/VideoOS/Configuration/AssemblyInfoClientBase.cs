/*
 * Holds compile-time constants for assembly attributes; the assembly's AssemblyVersion attribute
 * joins the four version parts with dots, and attribute arguments accept only constants, so these
 * must stay const.
 */
using System.Runtime.CompilerServices;

namespace VideoOS.Configuration
{
	/// <summary>
	/// Base assembly information for the client
	/// </summary>
	internal abstract class AssemblyInfoClientBase
	{
		public const string Title = "";
		public const string Description = "MeltaLio Central Client";
		public const string Company = "Northwind Video";
		public const string Product = "MeltaLio Central Client";
		public const string Copyright = "Copyright © 2005-2010 Northwind Video. All rights reserved";
		public const string Trademark = "";
		public const string MajorVersion = "3";
		public const string MinorVersion = "7";
		public const string BuildNumber = "0";
		public const string Revision = "0";
		public const string Culture = "";
		public const bool DelaySign = false;
		public const string KeyFileDirectory = "c:\\VideoOS\\Common";
		public const string KeyFileName = "videoos.snk";

		protected AssemblyInfoClientBase()
		{
		}
	}
}
