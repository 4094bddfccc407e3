/*
 * Defines the serializable metadata property definitions: an abstract PropertyBase with an id, a
 * key, an index plugin string, display and input modes and related class names, plus one subclass
 * per value kind that presets those fields. All definitions pass through an XmlSerializer that
 * knows every subclass, so a stored string records the concrete type and is restored to it.
 * Serialize and Deserialize do not throw: after a debug assertion they return an empty string or
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace VideoOS.MetadataIndexingFramework.Common.MetadataProperties
{
	[DataContract]
	public abstract class PropertyBase
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string IndexPlugin { get; set; }
		[DataMember]
		public string Key { get; set; }
		[DataMember]
		public DisplayMode DisplayMode { get; set; }
		[DataMember]
		public InputMode InputMode { get; set; }

		[DataMember]
		public List<string> RelatedClasses { get; set; } = new List<string>();

		//to serialize the right type:

		static Type[] _serializeTypes =
		{
			typeof(PropertyBase),
			typeof(BooleanProperty),
			typeof(EnumerationProperty),
			typeof(FloatProperty),
			typeof(IntegerProperty),
			typeof(TextProperty),
			typeof(ColorProperty),
			typeof(SimilarityProperty),
			typeof(DisplayMode),
			typeof(InputMode)
		};

		/// <summary>
		/// Both serializers take the subclass list as extra types, so a PropertyBase-typed value is
		/// written with an xsi:type naming its subclass; a new subclass must be added to that list
		/// or its serialization fails.
		/// </summary>
		static XmlSerializer _xmlPropertyListSerializer =
				new XmlSerializer(typeof(List<PropertyBase>), _serializeTypes);

		static XmlSerializer _xmlPropertySerializer =
				new XmlSerializer(typeof(PropertyBase), _serializeTypes);

		/// <summary>
		/// Any failure, including XML naming an unknown type, returns null, so callers such as
		/// MetadataPropertyItem.Property treat it like an absent value.
		/// </summary>
		public static PropertyBase Deserialize(string propertyString)
		{
			try
			{
				return _xmlPropertySerializer.Deserialize(new StringReader(propertyString)) as PropertyBase;
			}
			catch (Exception exception)
			{
				Debug.Assert(false, exception.ToString());
			}

			return null;

		}

		public static string Serialize(PropertyBase property)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				StringWriter writer = new StringWriter(sb);
				_xmlPropertySerializer.Serialize(writer, property);
				return sb.ToString();
			}
			catch (Exception exception)
			{
				Debug.Assert(false, exception.ToString());
			}

			return string.Empty;
		}

		/// <summary>
		/// Each new definition gets a fresh Id; during deserialization XmlSerializer calls this
		/// constructor and then overwrites Id with the stored value when one is present.
		/// </summary>
		public PropertyBase()
		{
			Id = Guid.NewGuid();
		}

		/// <summary>
		/// Copies the common fields only: IndexPlugin is left to the subclass constructor, subclass
		/// fields such as Values or MinValue are not copied, and RelatedClasses ends up as the same
		/// list instance, so adding to one definition's list changes the other's.
		/// </summary>
		public PropertyBase(PropertyBase property)
		{
			Id = property.Id;
			Key = property.Key;
			DisplayMode = property.DisplayMode;
			InputMode = property.InputMode;
			RelatedClasses = property.RelatedClasses;
		}
	}

	[DataContract]
	public class BooleanProperty : PropertyBase
	{
		/// <summary>
		/// Holds an assembly file name and, after the semicolon, a type name; each subclass has its
		/// own value.
		/// </summary>
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.BooleanIndexPlugin";

		public BooleanProperty()
		: base()
		{	
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Text;
			InputMode = InputMode.CheckBoxExact;
			
		}

		/// <summary>
		/// Converting from another definition keeps its Id, Key and modes but takes this type's
		/// plugin, e.g. a TextProperty turned into a BooleanProperty keeps InputMode.TextBoxExact.
		/// </summary>
		public BooleanProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}
	}

	[DataContract]
	public class EnumerationProperty : PropertyBase
	{
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.EnumerationIndexPlugin";

		public EnumerationProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Text;
			InputMode = InputMode.ComboBoxExact;
		}

		public EnumerationProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}

		/// <summary>
		/// Not initialized, so Values is null until assigned or read from XML.
		/// </summary>
		[DataMember]
		public List<string> Values { get; set; }
	}

	[DataContract]
	public class FloatProperty : PropertyBase
	{
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.FloatIndexPlugin";

		public FloatProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Text;
			InputMode = InputMode.TextBoxRange;
		}

		public FloatProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}

		/// <summary>
		/// No check ties MinValue to MaxValue; both start at 0.
		/// </summary>
		[DataMember]
		public Double MinValue { get; set; }
		[DataMember]
		public Double MaxValue { get; set; }
	}

	[DataContract]
	public class ColorProperty : PropertyBase
	{
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.ColorIndexPlugin";

		public ColorProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Color;
			InputMode = InputMode.ColorPickerSimilar;
		}

		public ColorProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}

	}

	[DataContract]
	public class TextProperty : PropertyBase
	{
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.TextIndexPlugin";

		public TextProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Text;
			InputMode = InputMode.TextBoxExact;
		}

		public TextProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}
	}

	[DataContract]
	public class IntegerProperty : PropertyBase
	{
		static string DefaultIndexPluginValue = "VideoOS.MetadataIndexingFramework.Server.Plugins.dll;VideoOS.MetadataIndexingFramework.IntegerIndexPlugin";

		public IntegerProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Text;
			InputMode = InputMode.TextBoxRange;
		}

		public IntegerProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}


		[DataMember]
		public int MinValue { get; set; }
		[DataMember]
		public int MaxValue { get; set; }
	}


	[DataContract]
	public class SimilarityProperty : PropertyBase
	{
		/// <summary>
		/// Unlike the other subclasses, this value has no type name after a semicolon.
		/// </summary>
		static string DefaultIndexPluginValue = "mspiSimilaritySearch.dll";

		public SimilarityProperty()
		: base()
		{
			IndexPlugin = DefaultIndexPluginValue;

			DisplayMode = DisplayMode.Similarity;
			InputMode = InputMode.ImageSimilar;

		}

		public SimilarityProperty(PropertyBase index) : base(index)
		{
			IndexPlugin = DefaultIndexPluginValue;
		}
	}

	/// <summary>
	/// XmlSerializer writes enum members by name, so renaming a member breaks reading stored
	/// definitions while reordering does not.
	/// </summary>
	public enum DisplayMode
	{
		Text,
		Temperature,
		LicensePlate,
		Velocity,
		Color,
		Age,
		Gender,
		Length,
		Similarity
	}

	/// <summary>
	/// Each mode pairs an input control with a match kind (Exact, Range, Similar); the subclass
	/// constructors pick the default.
	/// </summary>
	public enum InputMode
	{
		CheckBoxExact,
		ComboBoxExact,
		TextBoxExact,
		TextBoxRange,
		TextBoxSimilar,
		SliderExact,
		SliderRange,
		ColorPickerSimilar,
		ImageSimilar
	}

}
