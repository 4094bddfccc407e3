/*
 * Contract for one serialization path step: decorating an object into its parent, filtering by
 * type, and exposing property details.
 */
using System;
using System.Dynamic;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    interface IPathSegment
    {
        DecorationResult Decorate(SerializationContext context, Object objectToSerialize, Object parentExpandoObject);
        bool ShouldInclude(Type type);
        PropertyInfoDetails PropertyInfoDetails { get; }
    }
}
