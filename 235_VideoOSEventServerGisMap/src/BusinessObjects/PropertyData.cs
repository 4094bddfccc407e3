/*
 * An immutable named value tagged with a property-type Guid, as passed to UpdateProperties and
 * returned by Properties on the business objects; the value is untyped, so readers must cast it.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public class PropertyData
    {
        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
            PropertyType = PropertyTypes.Normal;
        }

        public PropertyData(string name, object value, Guid propertyType)
        {
            Name = name;
            Value = value;
            PropertyType = propertyType;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public Guid PropertyType { get; private set; }

    }
}
