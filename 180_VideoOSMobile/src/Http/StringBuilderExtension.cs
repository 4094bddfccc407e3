using System;
using System.Linq;
using System.Text;

namespace VideoOS.Mobile.Http
{
    public static class StringBuilderExtension
    {
        /// <summary>
        /// Appends a quoted JSON element. The element is cut at the first quote character.
        /// </summary>
        /// <param name="builder">The builder to append to.</param>
        /// <param name="element">The element to append.</param>
        /// <returns>The builder.</returns>
        public static StringBuilder AppendJsonElement(this StringBuilder builder, string element)
        {
            builder.Append(JsonConstants.JsonValueBegin);
            element = element ?? string.Empty;
            // Everything after the first quote is dropped, for example ab'cd gives 'ab', so the
            // value cannot close the quoted element early.
            var parts = element.Split(new[] { JsonConstants.JsonParamBegin, JsonConstants.JsonParamEnd }, StringSplitOptions.None);
            // Split always returns at least one element, so parts[0] exists even for an empty
            // input.
            element = parts.Any() ? parts[0] : string.Empty;
            element = element.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
            builder.Append(element);
            builder.Append(JsonConstants.JsonValueEnd);
            return builder;
        }
    }
}
