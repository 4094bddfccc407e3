/*
 * Builds next and previous page links for a list response. Each link is Resource plus a query
 * string with the new page, the current size, and every other [FromQuery] property of Query whose
 * ToString text is not empty. Filters and ordering therefore carry over through their own ToString
 * output.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public sealed class Pagination {
        public GetQueryWithPagination Query { get; set; }
        public int ItemsInCurrentPage { get; set; }
        public string Resource { get; set; }

        public PaginationLinks Links => new PaginationLinks {
            NextPage = this.NextPage,
            PrevPage = this.PrevPage
        };

        int Size => Query.Size;

        int Page => Query.Page;

        /// <summary>
        /// page and size are written first with their new values, so their query properties are not
        /// copied again.
        /// </summary>
        static HashSet<string> _skipKeys = new HashSet<string> { "page", "size" };

        string GetLink(int page)
        {
            if (Query == null) throw new System.ArgumentException("Query must be given");

            var queryBuilder = new QueryBuilder {
                    {"page", page.ToString(CultureInfo.InvariantCulture)},
                    {"size", Size.ToString(CultureInfo.InvariantCulture)}};

            foreach (var type in Query.GetType().GetProperties()) {
                object[] attrs = type.GetCustomAttributes(typeof(FromQueryAttribute), false);
                if (attrs.Length == 1) {
                    string key = ((FromQueryAttribute)attrs[0]).Name;
                    if (!_skipKeys.Contains(key)) {
                        var value = type.GetValue(Query);
                        if (value != null) {
                            var valueStr = value.ToString();
                            if (!string.IsNullOrEmpty(valueStr)) {
                                queryBuilder.Add(key, valueStr);
                            }
                        }
                    }
                }
            }
            
            return Resource + queryBuilder.ToQueryString().ToUriComponent();
        }

        /// <summary>
        /// A full page suggests more data. With Size 10, Page 2 and 10 items, next points to page 3
        /// and previous to page 1. Page 0 has no previous link, and a short page has no next link.
        /// </summary>
        string NextPage => Size <= ItemsInCurrentPage ? GetLink(Page + 1) : null;
        string PrevPage => Page != 0 ? GetLink(Page - 1) : null;
    }
}
