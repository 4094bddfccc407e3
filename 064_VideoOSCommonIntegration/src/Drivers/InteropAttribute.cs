/*
 * Base for the interop marker attributes, exposing the schema IDs a marked class uses as a
 * read-only list. The derived attributes only forward their constructor arguments to one of the
 * three constructors here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.Drivers
{
	/// <summary>
	/// Attribute baseclass for classes that are to be consumed by interoperability.
	///  Alternatively it can be used to find the schema Id's.
	/// </summary>
	public abstract class InteropAttribute : Attribute
	{
		private ReadOnlyCollection<string> schemaIds;

		/// <summary>
		/// Schema Id's the class uses.
		/// </summary>
		public ReadOnlyCollection<string> SchemaIds
		{
			get { return schemaIds; }
		}

		/// <summary>
		/// Empty constructor
		/// </summary>
		public InteropAttribute()
		{
			// An empty list rather than null, so readers can enumerate SchemaIds without a check.
			schemaIds = new ReadOnlyCollection<string>(new List<string>());
		}

		/// <summary>
		/// Contructor taking schema Id parameter as string
		/// </summary>
		/// <param name="schemaId">Schema Id</param>
		public InteropAttribute(string schemaId)
		{
			// A null schemaId still yields a one-element list, holding null.
			schemaIds = new ReadOnlyCollection<string>(new List<string> { schemaId });
		}

		/// <summary>
		/// Constructor taking schema Id's as string array
		/// </summary>
		/// <param name="schemaIds">string[]. Array of schema Ids.</param>
		public InteropAttribute(string[] schemaIds)
		{
			// Copies the array into a new list, so later edits to the caller's array don't change
			// SchemaIds; a null array throws ArgumentNullException.
			this.schemaIds = new ReadOnlyCollection<string>(new List<string>(schemaIds));
		}
	}
}
