/*
 * Defines JsonSerializerAttribute, a custom attribute that carries no data.
 */
using System;
namespace VideoOS.Mobile.Push.Apns.Json
{
    /// <summary>
    /// Without AttributeUsage, it applies once per target, to any target kind.
    /// </summary>
    public class JsonSerializerAttribute: Attribute
    {
    }
}
