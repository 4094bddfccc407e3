/*
 * Checks the name lookups for metadata search ids. Categories.GetValue and Filters.GetValue return
 * the name of a known id. An id missing from their table, such as an empty Guid or a face id given
 * to Filters, throws InvalidOperationException wrapping a KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using VideoOS.MetadataSearch.Common;
using Xunit;

namespace VideoOS.Tests.MetadataSearch
{
    public class MetadataSearchCommonTests
    {
        [Fact]
        public void UnknownCategoriesAndFiltersAreRefusedAndKnownOnesAreFound()
        {
            Assert.Equal("Vehicles", Categories.GetValue(Categories.Vehicles));
            Assert.Equal("Age", Filters.GetValue(Filters.Age));

            var category = Assert.Throws<InvalidOperationException>(() => Categories.GetValue(Guid.Empty));
            Assert.IsType<KeyNotFoundException>(category.InnerException);
            var filter = Assert.Throws<InvalidOperationException>(() => Filters.GetValue(Faces.Face));
            Assert.IsType<KeyNotFoundException>(filter.InnerException);
        }
    }
}
