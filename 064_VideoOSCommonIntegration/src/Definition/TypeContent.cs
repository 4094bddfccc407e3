using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
	/// <summary>
	/// Represents the content of a specific type definition.
	/// </summary>
	public class TypeContent
	{
		private MainDefinition mainDefinition;
		private CapabilityDefinition capability;
		private typedefType parentTypeDefitionType;
		private typedefcontentType content;

		/// <summary>
		/// Gets the parent type definition.
		/// </summary>
		/// <example>TypeDefinition with DisplayName "1-Channel PTZ Dome" in DriverManifest.xml.</example>
		public typedefType ParentTypeDefinition
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return parentTypeDefitionType; }
		}

		/// <summary>
		/// Gets the base.
		/// </summary>
		/// <value>The base.</value>
		/// <example>TypeContent with datatype type="int" in DriverManifest.xml.</example>
		public typedefcontentType Base
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return content; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeContent"/> class.
		/// </summary>
		/// <param name="mainDefinition">The main definition.</param>
		/// <param name="capability">The capability.</param>
		/// <param name="parentTypeDefinitionType">Type of the parent type definition.</param>
		/// <param name="content">The content.</param>
		public TypeContent(MainDefinition mainDefinition, CapabilityDefinition capability, typedefType parentTypeDefinitionType, typedefcontentType content)
		{
			this.mainDefinition = mainDefinition;
			this.capability = capability;
			this.parentTypeDefitionType = parentTypeDefinitionType;
			this.content = content;
		}

		/// <summary>
		/// Gets the default value (used when CapabilityDefinition does not set the value).
		/// </summary>
		public string DefaultValue
		{
			get
			{
				// A data node wins over an enumeration; content that is neither yields an empty
				// string, never null.
				if (this.IsData)
					return this.AsData.Base.defaultvalue;

				if (this.IsEnumeration)
					return this.AsEnumeration.Base.defaultvalue;

				// Callers cannot tell "no default" from an empty default, since both come back as
				// an empty string.
				return "";
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is enumeration.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is enumeration; otherwise, <c>false</c>.
		/// </value>
		public bool IsEnumeration
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.content is enumerationType; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is data.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is data; otherwise, <c>false</c>.
		/// </value>
		public bool IsData
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return this.content is datacontentType; }
		}

		public EnumerationContentDefinition AsEnumeration
		{
			get
			{
				var enumeration = this.content as enumerationType;

				// A new wrapper is made on every access, so two reads never return the same
				// instance.
				if (enumeration != null)
					return new EnumerationContentDefinition(mainDefinition, this.capability, enumeration);

				return null;
			}
		}

		/// <summary>
		/// Gets as data.
		/// </summary>
		public DataContentDefinition AsData
		{
			get
			{
				var data = content as datacontentType;

				// Returns null when the content is an enumeration, so check IsData first.
				if (data != null)
					return new DataContentDefinition(this, data);

				return null;
			}
		}

		/// <summary>
		/// Resolves the CLR type.
		/// </summary>
		/// <returns>Resolved CLR type.</returns>
		/// <exception cref="InvalidDefinitionException">Some kind of unknown data type was found.</exception>
		public Type ResolveClrType()
		{
			// The data type comes from the parent type definition, not from the content node, so
			// enumerations and data ranges share the same mapping.
			switch (parentTypeDefitionType.datatype)
			{
				case datatype.@bool:
					return typeof(bool);

				case datatype.@int:
					return typeof(int);

				case datatype.@double:
					return typeof(double);

				case datatype.@string:
					return typeof(string);

				// ptzpresets has no CLR counterpart and throws like an unknown value; keep this
				// list in step with ResolveClrTypeSupported.
				case datatype.ptzpresets:
				default:
					throw new InvalidDefinitionException();
			}
		}

		/// <summary>
		/// Determines whether the content type has a resolvable CLR type.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is CLR type resolvable]; otherwise, <c>false</c>.
		/// </returns>
		public bool ResolveClrTypeSupported()
		{
			// Call this before ResolveClrType to avoid the exception; the two switches must accept
			// the same set.
			switch (parentTypeDefitionType.datatype)
			{
				case datatype.@bool:
				case datatype.@int:
				case datatype.@double:
				case datatype.@string:
					return true;

				case datatype.ptzpresets:
				default:
					return false;
			}
		}

	}

	/// <summary>
	/// The enumeration content.
	/// </summary>
	public class EnumerationContentDefinition
	{
		private MainDefinition mainDefinition;
		private CapabilityDefinition capability;

		/// <summary>
		/// Gets the base.
		/// </summary>
		/// <value>The base.</value>
		/// <example>TypeContent with enumerationType.</example>
		public enumerationType Base
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the enumeration values that are included in the current context.
		/// </summary>
		public enumValueType[] GetActiveEnumerationValues()
		{
			var activeValues = new List<enumValueType>();

			if (this.Base.value != null)
			{
				foreach (var value in this.Base.value)
				{
					// Each value's select clause is checked against the current main definition
					// and capability, so the result can shrink or change as the capability
					// changes.
					bool include = TypeDefinition.SelectResult(this.mainDefinition, this.capability, value.select);
					if (include)
						activeValues.Add(value);
				}
			}
			// An enumeration with no value array gives an empty array, not null.
			return activeValues.ToArray();
		}

		/// <summary>
		/// Gets all possible enumerations.
		/// </summary>
		/// <value>The values.</value>
		public System.Collections.ObjectModel.Collection<EnumerationValue> Values
		{
			// Builds a new collection on every read, so changes made to it do not stick and each
			// access repeats the select checks.
			get
			{
				var results = new System.Collections.ObjectModel.Collection<EnumerationValue>();

				if (this.Base.value != null)
				{
					foreach (var value in this.Base.value)
					{
						// Uses the same filter as GetActiveEnumerationValues, so both lists hold
						// the same values in manifest order.
						bool include = TypeDefinition.SelectResult(this.mainDefinition, this.capability, value.select);
						if (include)
							results.Add(new EnumerationValue(this, value));
					}
				}
				return results;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumerationContentDefinition"/> class.
		/// </summary>
		/// <param name="enumerationType">Type of the enumeration.</param>
		internal EnumerationContentDefinition(MainDefinition mainDefinition, CapabilityDefinition capability, enumerationType enumerationType)
		{
			this.mainDefinition = mainDefinition;
			this.capability = capability;
			this.Base = enumerationType;
		}

		/// <summary>
		/// Determines whether the specified enumeration content definitions has identical ranges.
		/// Only intended for advanced scenarios like resolution where device does allow configuration outside recommended enumertions.
		/// </summary>
		/// <param name="enumerationContentDefinition1">The enumeration content definition1.</param>
		/// <param name="enumerationContentDefinition2">The enumeration content definition2.</param>
		/// <returns>
		/// 	<c>true</c> if the specified enumeration content definitions have identical ranges; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasIdenticalRanges(EnumerationContentDefinition enumerationContentDefinition1, EnumerationContentDefinition enumerationContentDefinition2)
		{
			if (enumerationContentDefinition1 == null) throw new ArgumentNullException("enumerationContentDefinition1");
			if (enumerationContentDefinition2 == null) throw new ArgumentNullException("enumerationContentDefinition2");

			// Only values active under each side's own capability take part, so the same manifest
			// can compare unequal under different capabilities.
			var e1 = enumerationContentDefinition1.GetActiveEnumerationValues();
			var e2 = enumerationContentDefinition2.GetActiveEnumerationValues();

			// Fast check Count
			if (e1.Length != e2.Length)
				return false;

			// Order does not matter and reference ids match without regard to case. Duplicates are
			// not counted, so {A, A} against {A, B} passes this loop.
			foreach (var v1 in e1)
			{
				bool found = false;
				foreach (var v2 in e2)
				{
					// Reference ids are compared as text here, while ReferenceId parses them to a
					// Guid.
					if (string.Equals(v1.referenceid, v2.referenceid, StringComparison.OrdinalIgnoreCase))
					{
						found = true;
						break;
					}
				}
				if (!found)
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Represents a specific enumeration value.
	/// </summary>
	public class EnumerationValue
	{
		/// <summary>
		/// Gets the enumeration content definition.
		/// </summary>
		public EnumerationContentDefinition EnumerationContentDefinition
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the base.
		/// </summary>
		public enumValueType Base
		{
			get;
			private set;
		}

		public EnumerationValue(EnumerationContentDefinition enumerationContentDefinition, enumValueType enumValue)
		{
			this.EnumerationContentDefinition = enumerationContentDefinition;
			this.Base = enumValue;
		}

		public string DisplayNameResolved
		{
			get { return this.Base.displayname.Resolve(); }
		}

		/// <summary>
		/// Gets the display name reference id.
		/// </summary>
		/// <value>The display name reference id, may be used to resolve the correct displayname within the product.</value>
		public Guid DisplayNameReferenceId
		{
			// Throws if the display name reference id is null or not in Guid format.
			get { return new Guid(this.Base.displayname.referenceid); }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name, may be used freely within the product (except from calculation or data exchange to external code).</value>
		public string Name
		{
			get { return this.Base.name; }
		}

		/// <summary>
		/// Gets the reference id.
		/// </summary>
		public Guid ReferenceId
		{
			// Parses on each read and throws when referenceid is null or malformed.
			[System.Diagnostics.DebuggerStepThrough]
			get { return new Guid(this.Base.referenceid); }
		}
	}

	/// <summary>
	/// DataContentDefinition.
	/// </summary>
	public class DataContentDefinition
	{
		private TypeContent parent;

		/// <summary>
		/// Gets the base.
		/// </summary>
		public datacontentType Base
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the type of the data.
		/// </summary>
		/// <value>The type of the data.</value>
		public datatype DataType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return parent.ParentTypeDefinition.datatype; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataContentDefinition"/> class.
		/// </summary>
		/// <param name="datacontentType">Type of the datacontent.</param>
		internal DataContentDefinition(TypeContent parent, datacontentType datacontentType)
		{
			this.parent = parent;
			this.Base = datacontentType;
		}

		/// <summary>
		/// Determines whether the specified data content definition has identical ranges.
		/// Only intended for advanced scenarios like resolution where device does allow configuration outside recommended enumertions.
		/// </summary>
		/// <param name="dataContentDefinition1">The data content definition1.</param>
		/// <param name="dataContentDefinition2">The data content definition2.</param>
		/// <returns>
		/// 	<c>true</c> if the specified data content definitions have identical ranges; otherwise, <c>false</c>.
		/// </returns>
		public static bool HasIdenticalRanges(DataContentDefinition dataContentDefinition1, DataContentDefinition dataContentDefinition2)
		{
			if (dataContentDefinition1 == null) throw new ArgumentNullException("dataContentDefinition1");
			if (dataContentDefinition2 == null) throw new ArgumentNullException("dataContentDefinition2");

			// Min, max and resolution are compared as raw text with case, so "1.0" and "1" count
			// as different ranges, and two nulls count as equal.
			return string.Equals(dataContentDefinition1.Base.minvalue, dataContentDefinition2.Base.minvalue, StringComparison.Ordinal) &&
				string.Equals(dataContentDefinition1.Base.maxvalue, dataContentDefinition2.Base.maxvalue, StringComparison.Ordinal) &&
				string.Equals(dataContentDefinition1.Base.resolution, dataContentDefinition2.Base.resolution, StringComparison.Ordinal);
		}
	}
}
