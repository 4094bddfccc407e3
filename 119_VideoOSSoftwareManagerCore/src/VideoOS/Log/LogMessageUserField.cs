/*
 * A mutable struct that pairs a field name and a type with a string value.
 */
using System;

namespace VideoOS.Log
{
    public struct LogMessageUserField
    {
        public string FieldName;
        public string Type;
        public string Value;
    }
}
