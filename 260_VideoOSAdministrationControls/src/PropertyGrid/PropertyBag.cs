using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// A property of a <see cref="PropertyBag"/>: its name, type, category and description as the
    /// property grid shows them, and the editor and type converter that the grid uses for it.
    /// </summary>
    public class PropertySpec
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertySpec"/> class.
        /// </summary>
        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            DisplayName = name;
            PropertyType = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertySpec"/> class with the type name of
        /// its editor (empty for the grid's own) and its type converter.
        /// </summary>
        public PropertySpec(string name, Type type, string category, string description, object defaultValue, string editorTypeName, Type typeConverter)
            : this(name, type, category, description, defaultValue)
        {
            EditorTypeName = editorTypeName;
            ConverterType = typeConverter;
        }

        /// <summary>The name that the grid shows.</summary>
        public string DisplayName { get; private set; }

        /// <summary>The type of the value.</summary>
        public Type PropertyType { get; private set; }

        /// <summary>The category that the grid shows.</summary>
        public string Category { get; private set; }

        /// <summary>The description that the grid shows.</summary>
        public string Description { get; private set; }

        /// <summary>The default value.</summary>
        public object DefaultValue { get; private set; }

        /// <summary>The assembly-qualified type name of the value's editor, or empty.</summary>
        public string EditorTypeName { get; private set; }

        /// <summary>The value's type converter, or null.</summary>
        public Type ConverterType { get; private set; }

        /// <summary>More attributes of the property (such as <see cref="ReadOnlyAttribute"/>).</summary>
        public Attribute[] Attributes { get; set; }

        /// <summary>The category under which the value is stored.</summary>
        public string InternalCategory { get; set; }

        /// <summary>The name under which the value is stored.</summary>
        public string InternalName { get; set; }

        /// <summary>Data of the caller.</summary>
        public object Tag { get; set; }
    }

    /// <summary>
    /// The property whose value a <see cref="PropertyBag"/> asks for or hands on, and the value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertySpecEventArgs"/> class.
        /// </summary>
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }

        /// <summary>The property.</summary>
        public PropertySpec Property { get; private set; }

        /// <summary>The value: set by a GetValue handler, read by a SetValue handler.</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// An object that a property grid shows with the properties of its <see cref="Properties"/> list;
    /// their values are not kept here but asked for with <see cref="GetValue"/> and handed on with
    /// <see cref="SetValue"/>.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        private readonly List<PropertySpec> _properties = new List<PropertySpec>();

        /// <summary>The properties that the grid shows.</summary>
        public List<PropertySpec> Properties
        {
            get { return _properties; }
        }

        /// <summary>Raised when the grid reads a property's value.</summary>
        public event EventHandler<PropertySpecEventArgs> GetValue;

        /// <summary>Raised when the grid writes a property's value.</summary>
        public event EventHandler<PropertySpecEventArgs> SetValue;

        /// <summary>Raises <see cref="GetValue"/>.</summary>
        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            GetValue?.Invoke(this, e);
        }

        /// <summary>Raises <see cref="SetValue"/>.</summary>
        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            SetValue?.Invoke(this, e);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            var descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in _properties)
            {
                var attrs = new List<Attribute>();
                if (spec.Category != null)
                    attrs.Add(new CategoryAttribute(spec.Category));
                if (spec.Description != null)
                    attrs.Add(new DescriptionAttribute(spec.Description));
                if (!string.IsNullOrEmpty(spec.EditorTypeName))
                    attrs.Add(new EditorAttribute(spec.EditorTypeName, typeof(UITypeEditor)));
                if (spec.ConverterType != null)
                    attrs.Add(new TypeConverterAttribute(spec.ConverterType));
                if (spec.Attributes != null)
                    attrs.AddRange(spec.Attributes);
                descriptors.Add(new PropertySpecDescriptor(spec, this, attrs.ToArray()));
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return _properties.Count > 0 ? ((ICustomTypeDescriptor)this).GetProperties()[0] : null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>
        /// The grid's view of one <see cref="PropertySpec"/>: reads and writes go through the bag's events.
        /// </summary>
        private sealed class PropertySpecDescriptor : PropertyDescriptor
        {
            private readonly PropertySpec _spec;
            private readonly PropertyBag _bag;

            public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag, Attribute[] attributes)
                : base(spec.DisplayName, attributes)
            {
                _spec = spec;
                _bag = bag;
            }

            public override Type ComponentType { get { return _bag.GetType(); } }

            public override bool IsReadOnly { get { return Attributes.Contains(ReadOnlyAttribute.Yes); } }

            public override Type PropertyType { get { return _spec.PropertyType; } }

            public override bool CanResetValue(object component)
            {
                return _spec.DefaultValue != null && !_spec.DefaultValue.Equals(GetValue(component));
            }

            public override object GetValue(object component)
            {
                var e = new PropertySpecEventArgs(_spec, _spec.DefaultValue);
                _bag.OnGetValue(e);
                return e.Value;
            }

            public override void ResetValue(object component)
            {
                SetValue(component, _spec.DefaultValue);
            }

            public override void SetValue(object component, object value)
            {
                _bag.OnSetValue(new PropertySpecEventArgs(_spec, value));
            }

            public override bool ShouldSerializeValue(object component)
            {
                object value = GetValue(component);
                return _spec.DefaultValue == null ? value != null : !_spec.DefaultValue.Equals(value);
            }
        }
    }
}
