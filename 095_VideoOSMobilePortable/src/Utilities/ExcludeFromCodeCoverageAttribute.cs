/*
 * Declares a marker attribute with no members, usable once on a class, struct, constructor,
 * method, property or event, and not inherited by derived types.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
	                AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
	public sealed class ExcludeFromCodeCoverageAttribute : Attribute {
		public ExcludeFromCodeCoverageAttribute() {
		}
	}
}
