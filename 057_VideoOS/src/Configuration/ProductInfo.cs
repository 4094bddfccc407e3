/*
 * Holds product-wide compile-time string constants, and the class is abstract, so these values are
 * read through the type name rather than through an instance.
 */
namespace VideoOS.Configuration {
	using System;
	using System.Runtime.CompilerServices;

	internal abstract class ProductInfo {

		public const String Company = "Contoso Ltd";
		public const String Product = "Common Components";
		public const String Copyright = "Copyright © Contoso Ltd. All rights reserved";
		public const String Trademark = "";
		public const String Major = "7";
		public const String Minor = "0";
		public const String Build = "671";
		public const String BuildDate = "01-02-2013 11:50:55";
		public const String Revision = "3";

		/// <summary>
		/// A literal that repeats Major, Minor, Build and Revision joined by dots, so it must be
		/// edited whenever those four change.
		/// </summary>
		public const String ProductVersion = "7.0.671.3";
	}
}
