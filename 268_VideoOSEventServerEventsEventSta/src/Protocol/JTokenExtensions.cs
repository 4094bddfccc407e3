/*
 * Converts a JSON token to an integer type without ToObject's loose coercions. Signed types accept
 * only JSON integer tokens. Unsigned types are first read as the signed type of the same width, to
 * reject negatives, and then read again as the unsigned type. Type and sign rejections throw
 * InvalidCastException, which CommandMessageParser.GetCommandId catches for commandId.
 */
using System;
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public static class JTokenExtensions
    {
        public static T ToObjectStrict<T>(this JToken token)
        {
            switch (Type.GetTypeCode(typeof(T)))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    // Only JSON integers are accepted; the value is converted to T and a value
                    // outside the range of T throws.
                    return token.Type == JTokenType.Integer
                        ? (T)Convert.ChangeType(token.ToObject<object>(), typeof(T))
                        : throw new InvalidCastException($"Unable to cast {token} to {typeof(T)}");
                case TypeCode.UInt64:
                    // Example: -1 passes the integer check as long -1 and then throws. 42 passes
                    // and is read again with ToObject<ulong>. The string "42" and the number 4.2
                    // both fail the integer-type check.
                    return
                        ToObjectStrict<long>(token) >= 0
                            ? (T)(object)token.ToObject<ulong>()
                            : throw new InvalidCastException($"Unable to cast {token} to {typeof(T)} (value is negative)");
                case TypeCode.UInt32:
                    return
                        ToObjectStrict<int>(token) >= 0
                            ? (T)(object)token.ToObject<uint>()
                            : throw new InvalidCastException($"Unable to cast {token} to {typeof(T)} (value is negative)");
                case TypeCode.UInt16:
                    return
                        ToObjectStrict<short>(token) >= 0
                            ? (T)(object)token.ToObject<ushort>()
                            : throw new InvalidCastException($"Unable to cast {token} to {typeof(T)} (value is negative)");
                case TypeCode.Byte:
                    return
                        ToObjectStrict<sbyte>(token) >= 0
                            ? (T)(object)token.ToObject<byte>()
                            : throw new InvalidCastException($"Unable to cast {token} to {typeof(T)}");
                // Floating-point, string and all other target types are not handled and throw
                // NotSupportedException.
                default:
                    throw new NotSupportedException($"Cannot do strict conversion to the type {typeof(T)}");
            }
        }
    }
}
