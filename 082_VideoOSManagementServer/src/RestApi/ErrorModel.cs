using System.Collections.ObjectModel;
using System.Net;

using VideoOS.Platform.JsonHandling;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Wrapper for Json formatted errors from REST API 
    /// </summary>
    public class ErrorModel
    {
        /// <summary>
        /// Gets or sets the http status code to the http response
        /// </summary>
        public HttpStatusCode HttpCode { get; set; } = HttpStatusCode.OK;

        /// <summary>
        /// Gets the error description details
        /// </summary>
        public Collection<ErrorModelDetail> Errors { get; } = new Collection<ErrorModelDetail>();

        /// <summary>
        /// Add a Json extension to the Error object.
        /// </summary>
        /// <param name="key">Constant key for the extension</param>
        /// <param name="text">Value to the key</param>
        /// <param name="textId">The text id for the error</param>
        public void AddKeyTextAndTextId(string key, string text, string textId)
        {
            // The detail's Text setter may rewrite the text and override TextId when the text
            // holds a VMO code, because TextId is assigned after Text in this initializer.
            Errors.Add(new ErrorModelDetail() { Key = key, Text = text, TextId = textId });
        }

        /// <summary>
        /// Add a Json extension to the Error object.
        /// </summary>
        /// <param name="text">Value to the key</param>
        /// <param name="textId">The text id for the error</param>
        public void AddTextAndTextId(string text, string textId)
        {
            // An empty key marks an error that is not tied to a property.
            Errors.Add(new ErrorModelDetail() { Key = "", Text = text, TextId = textId });
        }

        /// <summary>
        /// Add a Json extension to the Error object.
        /// </summary>
        /// <param name="key">Constant key for the extension</param>
        /// <param name="text">Value to the key</param>
        public void AddKeyText(string key, string text)
        {
            // TextId stays empty unless the Text setter finds a VMO code in the text.
            Errors.Add(new ErrorModelDetail() { Key = key, Text = text });
        }

        /// <summary>
        /// Append actual error to the collection of errors.
        /// </summary>
        /// <param name="text">Value to the key</param>
        public void AddText(string text)
        {
            // Text is assigned through its setter, so trimming and VMO code extraction apply here
            // too.
            ErrorModelDetail err = new ErrorModelDetail();
            err.Text = text;

            Errors.Add(err);
        }

        /// <summary>
        /// Serialize to json formatted string.
        /// </summary>
        /// <returns>A string with the Json formatted error message.</returns>
        public string Serialize()
        {
            // Serialize and ToString produce the same JSON, so either one can be used to write the
            // response body.
            JsonBuilder builder = new JsonBuilder(false);
            JsonUtilities.ConvertErrorModel(this, builder);
            return builder.ToJson();
        }

        /// <summary>
        /// Serialize to json formatted string.
        /// </summary>
        /// <returns>A string with the Json formatted error message.</returns>
        public override string ToString()
        {
            JsonBuilder builder = new JsonBuilder(false);
            JsonUtilities.ConvertErrorModel(this, builder);
            return builder.ToJson();
        }
    }
}
