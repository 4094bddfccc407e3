/*
 * Pairs a property's name with its CLR type; both are fixed once the object is constructed.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public class PropertyName
    {
        public PropertyName(string name, Type type)
        {
            Name = name;
            PropertyType = type;
        }

        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
    }
}
