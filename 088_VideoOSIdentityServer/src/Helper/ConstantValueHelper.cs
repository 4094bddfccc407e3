/*
 * Uses reflection to collect the values of public const fields of exactly type T, declared on a
 * type or inherited from its bases. Static readonly fields are excluded because they are not
 * literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VideoOS.IdentityServer.Helper
{
    public class ConstantValueHelper
    {
        public static List<T> GetConstantValues<T>(Type type)
        {
            var fieldInfo =
                type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            return fieldInfo.Where(fieldInfo =>
                fieldInfo.IsLiteral && !fieldInfo.IsInitOnly && fieldInfo.FieldType == typeof(T)).Select(fi => (T)fi.GetRawConstantValue()).ToList();
        }
    }
}
