/*
 * Provides the bookmark search provider for the platform search. Init builds the attribute
 * category once. CreateSearchDefinition gives each search a new definition backed by
 * BookmarkDataSource. Close disposes the category icon. SearchAttributeCategory is null until Init
 * has run.
 */
using System;
using VideoOS.Platform.Search;
using VideoOS.SearchProviders.BookmarksProvider.Properties;

namespace VideoOS.SearchProviders.BookmarksProvider
{
    public class BookmarksProviderPlugin : SearchProviderPlugin
    {
        private SearchAttributeCategory _searchAttributeCategory;
        private bool _initialized;

        public override Guid Id { get; } = new Guid("A33FB5B5-5F9E-49DD-BD1C-1ABB813AF961");

        public override string Name { get; } = "BookmarksProvider";

        public override SearchAttributeCategory SearchAttributeCategory
        {
            get { return _searchAttributeCategory; }
        }

        public override SearchDefinition CreateSearchDefinition()
        {
            return new BookmarksSearchDefinition(new BookmarkDataSource());
        }

        public override void Init()
        {
            if (!_initialized)
            {
                // Attributes is an empty array, so the category offers no filter attributes, only
                // a name and an icon.
                _searchAttributeCategory = new SearchAttributeCategory
                {
                    Name = Strings.SearchCategoryName,
                    Attributes = new SearchAttribute[0],
                    Icon = Icons.Bookmarks
                };

                _initialized = true;
            }
        }

        public override void Close()
        {
            if (_initialized)
            {
                _searchAttributeCategory.Icon.Dispose();
            }
        }
    }
}
