/*
 * Parses a request URI's query string into flags, paging values, task and language choices,
 * include filters and leftover search parameters. Both constructors initialize flags, paging
 * values and session data, create a fresh FilterHandler and then call FillParameters, so the
 * handler exists before includeChildren and includeFields are fed into it. Known option names
 * match case-insensitively, and invalid values throw ArgumentException, which stops the parse at
 * that pair. Anything unrecognised is collected in Parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Handles parameter query strings
    /// </summary>
    public class RestApiRequestParameters : IRestApiRequestParameters
    {
        /// <summary>
        /// These two names are compared case-sensitively in the default branch, so includechildren
        /// written in another casing becomes an ordinary search parameter instead.
        /// </summary>
        private const string IncludeChildren = "includeChildren";
        private const string IncludeFields = "includeFields";

        /// <summary>
        ///     To target service
        /// </summary>
        public Guid ServerId { get; set; } = default(Guid);



        /// <summary>
        /// Disabled items should be included to retrieves data at roles level and avoid approval.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// Resources should be included when creating hardware device group members.
        /// </summary>
        public bool Resources { get; private set; }

        /// <summary>
        ///     Tasks should be included when listing task available for hardware device group members.
        /// </summary>
        public bool Tasks { get; set; }

        public bool NoData { get; private set; }

        public bool Count { get; private set; }
        public bool Definition { get; private set; }
        public bool ExcludeDetails { get; private set; }

        
        /// <summary>
        /// The task the user has access rights to on the target object
        /// </summary>
        public string Task { get; private set; }

        ///<inheritdoc />
        public string Language { get; private set; }

        public int PageStart { get; private set; }

        public int PageSize { get; private set; }

        /// <summary>
        /// Session to continue from
        /// </summary>
        public object SessionData { get; set; }

        /// <summary>
        /// FilterHandler to include more data
        /// </summary>
        public FilterHandler FilterHandler { get; set; }
        /// <summary>
        /// The http request to fill parameters from
        /// </summary>
        public HttpRequestMessage HttpRequest { get; private set; }
        /// <summary>
        /// Holds unrecognised query pairs in their URL order; duplicate keys are kept as separate
        /// entries.
        /// </summary>
        public List<KeyValuePair<string, string>> Parameters { get; } = new List<KeyValuePair<string, string>>();

        public RestApiRequestParameters(HttpRequestMessage httpRequest)
        {
            // Only this constructor keeps the HTTP request; the URI constructor leaves HttpRequest
            // null.
            HttpRequest = httpRequest ?? throw new ArgumentNullException("httpRequest");
            Disabled = false;
            Resources = false;
            Tasks = false;
            NoData = false;
            Count = false;
            Definition = false;
            ExcludeDetails = false;
            Task = null;
            PageStart = 0;
            PageSize = 0;
            SessionData = null;
            FilterHandler = new FilterHandler();
            FillParameters(httpRequest.RequestUri);
        }
        public RestApiRequestParameters(Uri uri)
        {
            Disabled = false;
            Resources = false;
            Tasks = false;
            NoData = false;
            Count = false;
            Definition = false;
            ExcludeDetails = false;
            Task = null;
            PageStart = 0;
            PageSize = 0;
            SessionData = null;
            FilterHandler = new FilterHandler();
            FillParameters(uri);
        }

        private void FillParameters(Uri requestUri)
        {
            // Uri.Query begins with '?' when a query exists; trimming it and splitting on '&'
            // yields raw pairs, e.g. "?count&size=10" gives "count" and "size=10". An empty query
            // yields one empty string.
            string[] parameterParts = requestUri.Query.Trim(new[] { '?' }).Split(new[] { '&' });

            foreach (var parameter in parameterParts)
            {
                // Skips empty pieces, such as the one left by an empty query or by doubled '&'
                // separators.
                if (string.IsNullOrWhiteSpace(parameter))
                    continue;

                // The lowercased split drives name matching and numeric or boolean values, while
                // the original split keeps the casing of task and language values.
                string[] lowerCaseParameterPart = parameter.ToLowerInvariant().Split('=');
                string[] parameterPart = parameter.Split('=');

                switch (lowerCaseParameterPart[0])
                {
                    // Flag options are set by their presence alone; any value after '=' is
                    // ignored, so count=false still turns counting on.
                    case (@"disabled"):
                        Disabled = true;
                        break;

                    case (@"resources"):
                        Resources = true;
                        break;

                    case (@"tasks"):
                        Tasks = true;
                        break;

                    case (@"nodata"):
                        NoData = true;
                        break;

                    case (@"count"):
                        Count = true;
                        break;

                    case (@"definitions"):
                        Definition = true;
                        break;

                    case (@"excludedetails"):
                        // The value must be present exactly once: a pair without '=' or with a
                        // second '=' throws. Boolean.TryParse accepts true or false in any casing.
                        if (lowerCaseParameterPart.Length == 2)
                        {
                            bool includeRegistrations;

                            if (Boolean.TryParse(lowerCaseParameterPart[1], out includeRegistrations))
                            {
                                ExcludeDetails = includeRegistrations;
                            }
                            else
                            {
                                throw new ArgumentException(@"ExcludeRegistrations must be either true or false");
                            }
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing value: {0}", @"excludeRegistrations"));
                        }
                        break;

                    case (@"task"):
                        if (lowerCaseParameterPart.Length == 2)
                        {
                            // The value keeps its original casing and is not URL-unescaped.
                            Task = parameterPart[1];
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing value: {0}", @"task"));
                        }
                        break;

                    case (@"language"):
                        if (lowerCaseParameterPart.Length == 2)
                        {
                            Language = parameterPart[1];
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing value: {0}", @"language"));
                        }
                        break;

                    case (@"page"):
                        if (lowerCaseParameterPart.Length == 2)
                        {
                            int pageStart;

                            // Non-numeric values and values outside the int range fail TryParse
                            // and throw; zero is accepted and equals the default.
                            if (int.TryParse(lowerCaseParameterPart[1], out pageStart))
                            {
                                // Negative numbers parse successfully, so page=-1 reaches this
                                // check and throws here.
                                if (pageStart < 0)
                                    throw new ArgumentException(@"page cannot be a negative value");

                                // A repeated page option overwrites the earlier value, so
                                // page=1&page=3 leaves PageStart at 3.
                                PageStart = pageStart;
                            }
                            else
                            {
                                throw new ArgumentException(@"page value not a number");
                            }
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing value: {0}", @"page"));
                        }
                        break;

                    // size follows the same rules as page: a missing or extra '=' value, a
                    // non-number or a negative number throws, and 0 is accepted.
                    case ("size"):
                        if (lowerCaseParameterPart.Length == 2)
                        {
                            int pageSize;

                            if (int.TryParse(lowerCaseParameterPart[1], out pageSize))
                            {
                                if (pageSize < 0)
                                    throw new ArgumentException(@"size cannot be a negative value");

                                PageSize = pageSize;
                            }
                            else
                            {
                                throw new ArgumentException(@"size value not a number");
                            }
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing value: {0}", @"size"));
                        }
                        break;

                    default:
                        // The default branch splits the original text, so keys keep their casing;
                        // e.g. "Name=Cam%201" is stored as key Name with value "Cam 1".
                        var parts = parameter.Split('=');

                        if (parts.Length == 2)
                        {
                            // Include filters are handed to the FilterHandler as raw,
                            // still-escaped text and are not added to Parameters.
                            if (parts[0] == IncludeChildren)
                            {

                                FilterHandler.SetIncludeChildren(parts[1]);

                            }
                            else if (parts[0] == IncludeFields)
                            {

                                FilterHandler.SetIncludeFields(parts[1]);

                            }
                            else
                            {
                                // Only the value is unescaped; the key is stored as written in the
                                // URL.
                                Parameters.Add(new KeyValuePair<string, string>(parts[0], Uri.UnescapeDataString(parts[1])));
                            }
                        }
                        else
                        {
                            // A pair without '=' is kept with an empty value; a pair with more
                            // than one '=' also lands here, keeping only its key and dropping
                            // everything after the first '='.
                            Parameters.Add(new KeyValuePair<string, string>(parts[0], ""));
                        }
                        break;
                }
            }
        }
    }
}
