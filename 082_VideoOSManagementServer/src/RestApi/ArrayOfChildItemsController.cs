using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Controller for child items of a resource
    /// </summary>
    [Route("rest/{resourceNamePlural}/{id}/{childResourceNamePlural}")]
    public class ArrayOfChildItemsController : ApiController
    {
        internal INameConvert NameConvert { get; set; } = new NameConvert();
        internal IRestApiRequestContextFactory RequestContextFactory { get; set; } = new RestApiRequestContextFactory();
        internal ISubController SubController { get; set; } = new ConfigurationApiSubController();
        internal ISubController ChildSubController { get; set; } = new ConfigurationApiSubController();

        /// <summary>
        ///     Get child items associated with an item
        /// </summary>
        /// <response code="JSON"> Returns a json array of child items</response>
        /// <response code="XML"> Returns an xml with an array of child items</response>
        /// <response code="401">Unauthorized</response>
        /// <response code="400"> Invalid query parameter</response>
        /// <param name="resourceNamePlural">Plural name of parent resource</param>
        /// <param name="id">Id of parent item</param>
        /// <param name="childResourceNamePlural">Plural name of child resources</param>
        /// <remarks>
        /// Query parameters:
        ///     count               - Count the number of child items and return a count result
        ///     noData              - Excludes 'array' in result
        ///     tasks               - Include 'tasks'
        ///     definitions         - Include 'definitions'
        ///     includeFields=f1,f2 - Include more data in resulting items, Note that extra fields between items may have different contents
        ///     includeChildren=... - Include child items from items with same item model as the resulting item model, Note that child items between items may have different contents
        ///                           Syntax: n1.c1*c2^c3*c4~n2.c5~c6
        ///                           n1.c1*c2^c3*c4~n2.c5~c6
        ///                           targets item(s) handling any childhandling neighbour item models
        ///                           Separated by ~
        ///                           
        ///                           n1
        ///                           Name of items to retrieve children from, if n1 is an empty string then only parent resource children will be included
        ///                           Name can postfixed with [] to retrieve children from all items of that type, e.g. Cam1[]
        ///                           
        ///                           c1*c2*c3
        ///                           Names of children to retrieve
        ///                           Given as a *-separated list of names
        ///                           
        ///                           excl
        ///                           Indicate to exclude the following children names instead of including
        ///                           c1*c2*c3
        ///                           
        ///                           incl
        ///                           Indicate to include the following children names instead instead of excluding
        ///                           c1*c2*c3
        ///                           
        ///                           all
        ///                           Targets all child names
        ///                           
        /// Other parameters must target search properties and a value for the search.
        /// </remarks>
        /// <returns> A list of child resources </returns>
        [HttpGet]
        public HttpResponseMessage Get(string resourceNamePlural, string id, string childResourceNamePlural)
        {
            // The context is disposed when the response is returned, so all data must be gathered
            // inside this block.
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // The filter handler must know the child resource name before any child items are
                // read.
                context.RestApiRequestParameters.FilterHandler.SetRootResourceName(childResourceNamePlural);
                var resourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                // The sub controller is a controller instance member, so its resource entry is set
                // on every request before use.
                SubController.ResourceEntry = resourceEntry;
                var jsonCreator = new JsonBuilder(false);
                // With count, only the count is returned and noData, tasks and definitions are
                // ignored.
                if (context.RestApiRequestParameters.Count)
                {
                    jsonCreator.AppendKeyValue(@"count", SubController.GetCountOfChildItems(context, resourceNamePlural, id, childResourceNamePlural).ToString());
                }
                else
                {
                    var childItems = SubController.GetArrayOfChildItems(context, resourceNamePlural, id, childResourceNamePlural);
                    // Child items are fetched even when noData suppresses them from the output.
                    if (!context.RestApiRequestParameters.NoData) jsonCreator.AppendElement(@"array", childItems);
                    if (context.RestApiRequestParameters.Tasks)
                    {
                        // Tasks are resolved against the child resource type but evaluated for the
                        // parent entry and id.
                        ChildSubController.ResourceEntry = NameConvert.GetResourcePlural(childResourceNamePlural);
                        jsonCreator.AppendElement(@"tasks", ChildSubController.GetTaskListInJson(context, resourceEntry, id));
                    }
                    if (context.RestApiRequestParameters.Definition)
                    {
                        jsonCreator.AppendElement(@"definitions", SubController.GetChildItemsDefinitions(context).ToString());
                    }
                }
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = ArrayOfItemsController.CreateContent(Request, jsonCreator.ToJson());
                // The content helper may vary its encoding by Accept-Encoding, so caches must key
                // on that header.
                response.Headers.Vary.Add("Accept-Encoding");
                return response;
            }
        }

        /// <summary>
        /// Post resource content, requires input parameters that matches the button definition
        /// </summary>
        [HttpPost]
        public async Task<HttpResponseMessage> PostAsync(string resourceNamePlural, string id, string childResourceNamePlural)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // The request body is parsed as JSON; malformed content throws from the reader
                // before any post is attempted.
                string urlData = await Request.Content.ReadAsStringAsync();
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                var jsonCreator = new JsonBuilder(false);
                var content = new JsonReader(urlData).Parse();
                // The sub controller picks the status code and writes the response body into the
                // builder.
                var statusCode = SubController.Post(context, content, jsonCreator, id, childResourceNamePlural);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(jsonCreator.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }
    }

}
