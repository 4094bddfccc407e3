/*
 * Helpers that write REST API JSON: escaping text, turning validation results and error models
 * into an "error" element, and rewriting item paths into resource paths. ConvertValidateResult and
 * ConvertError both build an ErrorModel and pass it to ConvertErrorModel, which appends the result
 * to the caller's JsonBuilder. The static, settable NameConvert maps property keys and item types
 * to their REST names for ConvertValidateResult, ConvertErrorModel and CheckConvertPath.
 * SerializerFactory supplies the serializer for a validated item's "data" element.
 */
using System;
using System.Net;
using System.Text;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Extensions to VideoOS.Platform classes adding support for json serialization for the REST API
    /// </summary>
    public static class JsonUtilities
    {
        /// <summary>
        /// Serializer factory (per configuration item type) that can be used by json serialization extension to get job serialization and deserialization capabilities.
        /// </summary>
        internal static IRestSerializerFactory SerializerFactory { get; set; } = new RestSerializerFactory();

        /// <summary>
        /// Shared by every method below that maps keys or item types; replacing it changes their
        /// output.
        /// </summary>
        internal static INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// Escape quote and backslash
        /// </summary>
        public static string JsonEscape(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";

            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // A quote becomes \" and a backslash becomes \\.
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\');
                    sb.Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        internal static HttpStatusCode ConvertValidateResult(ValidateResult result, string itemType, JsonBuilder jsonBuilder, IRestApiRequestParameters restApiRequestParameters)
        {
            if (result == null)
                throw new ArgumentNullException(nameof(result));
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));

            HttpStatusCode httpResponseCode = HttpStatusCode.OK;
            // Each error's property key is converted to its REST field name using the item type.
            // An error with no property gets an empty key.
            if (result.ErrorResults != null && result.ErrorResults.Length > 0)
            {
                var errorModel = new ErrorModel();
                errorModel.HttpCode = HttpStatusCode.BadRequest;
                foreach (var errorResult in result.ErrorResults)
                {
                    var propertyKey = string.IsNullOrEmpty(errorResult.ErrorProperty)
                        ? ""
                        : NameConvert.PropertyKeyToField(itemType, errorResult.ErrorProperty, false);
                    if (!string.IsNullOrEmpty(errorResult.ErrorTextId))
                    {
                        errorModel.AddKeyTextAndTextId(propertyKey, errorResult.ErrorText, errorResult.ErrorTextId);
                    }
                    else
                    {
                        errorModel.AddKeyText(propertyKey, errorResult.ErrorText);
                    }
                }
                ConvertErrorModel(errorModel, jsonBuilder);
                httpResponseCode = HttpStatusCode.BadRequest;
            }

            // The item is serialized even when errors were written, so the builder can hold both
            // "error" and "data" while BadRequest is returned.
            if (result.ResultItem != null)
            {
                IConfigurationItemSerializer serializer = SerializerFactory.GetRestSerializer(result.ResultItem);
                jsonBuilder.AppendElement("data", serializer.Serialize(restApiRequestParameters));
            }

            return httpResponseCode;
        }

        /// <summary>
        /// Create json text representation of the errorModel and add it to the jsonBuilder as "error" element.
        /// </summary>
        /// <param name="errorModel">Error model to convert</param>
        /// <param name="jsonBuilder">Destination on the json</param>
        /// <example> 
        /// Converting an errorModel with Http code and two errors:
        /// 
        /// "error":
        /// {"httpCode":400,
        ///  "details":[{"property":"name","errorText":"It's used by another camera in the installation","errorTextId":"1234"},
        ///             {"property":"enabled","errorText":"It's conflicting with something else"}]}
        /// }
        /// </example>
        /// <exception cref="ArgumentNullException">If errorModel is null</exception>
        public static void ConvertErrorModel(ErrorModel errorModel, JsonBuilder jsonBuilder)
        {
            if (errorModel == null)
                throw new ArgumentNullException(nameof(errorModel));
            if (jsonBuilder == null)
                throw new ArgumentNullException(nameof(jsonBuilder));
            var result = new JsonBuilder(false);
            // A zero HttpCode omits "httpCode" entirely.
            if (errorModel.HttpCode != 0)
            {
                result.AppendKeyValue("httpCode", ((int) errorModel.HttpCode).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // "details" is always written, as an empty array when the model has no errors.
            var details = new JsonBuilder(true);
            foreach (var item in errorModel.Errors)
            {
                var errorElement = new JsonBuilder(false);
                if (!string.IsNullOrEmpty(item.Key))
                {
                    // Converted again with an empty item type.
                    errorElement.AppendKeyString("property", NameConvert.PropertyKeyToField("", item.Key, false));
                }
                if (!string.IsNullOrEmpty(item.Text))
                {
                    // Only the error text passes through JsonEscape before being appended.
                    errorElement.AppendKeyString("errorText", JsonEscape(item.Text));
                }
                if (!string.IsNullOrEmpty(item.TextId))
                {
                    errorElement.AppendKeyString("errorTextId", item.TextId);
                }
                details.AppendElement(errorElement.ToJson());
            }
            result.AppendElement("details", details.ToJson());
            jsonBuilder.AppendElement("error", result.ToJson());
        }

        /// <summary>
        /// Simply recording a text and converting that to json "error" element added to the jsonBuilder
        /// </summary>
        public static void ConvertError(string errorTextId, string errorText, JsonBuilder jsonBuilder)
        {
            var model = new ErrorModel();
            model.HttpCode = HttpStatusCode.BadRequest;
            // Errors built here carry no property key and always use BadRequest.
            if (!string.IsNullOrEmpty(errorTextId))
            {
                model.AddTextAndTextId(errorText, errorTextId);
            }
            else
            {
                model.AddText(errorText);
            }
            ConvertErrorModel(model, jsonBuilder);
        }

        /// <summary>
        /// Check if the text contains a "path" representation (itemType[id]) and converting that to a resource path (itemTypes/id)
        /// </summary>
        public static string CheckConvertPath(string text)
        {
            if (text == null)
                return null;

            // Only the first '[' is examined, and it must not be the first character, so later
            // paths in the text stay unchanged.
            int pathIndex = text.IndexOf('[');
            if (pathIndex > 0)
            {
                int terminateIndex = text.IndexOf(']', pathIndex + 1);
                // A 37-character gap means 36 characters between the brackets, the length of a
                // GUID in its hyphenated form. If ']' is missing, IndexOf returns -1 and the gap
                // is negative.
                if (terminateIndex - pathIndex == 37)
                {
                    pathIndex--;
                    // Walks left over letters to find where the item type starts. In "Used by
                    // Camera[...]" it stops at the space before "Camera".
                    while (pathIndex > 0)
                    {
                        var c = text[pathIndex];
                        if (!char.IsLetter(c))
                        {
                            break;
                        }
                        pathIndex--;
                    }

                    // When the walk stopped on a non-letter, step forward past it. When it reached
                    // index 0, the path starts at the beginning of the text.
                    if (pathIndex != 0)
                    {
                        pathIndex++; // Skip non itemType char
                    }

                    terminateIndex++; // skip terminate ']' 
                    var itemPath =
                        ConfigurationItemPath.CreatePath(text.Substring(pathIndex, terminateIndex - pathIndex));
                    string path;
                    try
                    {
                        // The replacement is the plural resource name from NameConvert, then "/",
                        // then the id in lowercase.
                        path = NameConvert.ItemTypeToResourcePlural(itemPath.ItemType) + "/" +
                               itemPath.Id.ToLowerInvariant();
                    }
                    catch (ResourceNotFoundException)
                    {
                        // Item types that NameConvert cannot map leave the whole text unchanged.
                        return text; // Resource conversion not supported
                    }

                    // Insert path
                    var before = text.Substring(0, pathIndex);
                    // terminateIndex already points past ']', so the remaining text keeps
                    // everything after the path.
                    var after = text.Substring(terminateIndex);
                    text = before + path + after;
                }
            }

            return text;
        }
    }
}
