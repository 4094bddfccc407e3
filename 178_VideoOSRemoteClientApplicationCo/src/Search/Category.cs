/*
 * Lets categories of different item types be held and driven through the non-generic Category,
 * while Category<T> does the typed work. BuildIndexAsync awaits the provider's items of type T and
 * wraps them in a CategoryIndex<T>. CreateResultInstance later turns that index, together with
 * options from CreateOptions, into a CategoryResults<T>, and UpdateResults hands a rebuilt index
 * to existing results.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    public abstract class Category
    {
        internal abstract ICategoryResults CreateResultInstance(CategoryIndex index, SearchCategoryOptions options);
        internal abstract Task<CategoryIndex> BuildIndexAsync(ISearchCategoryProvider provider);
        internal abstract void UpdateResults(ICategoryResults categoryResults, CategoryIndex categoryIndex);
    }

    public class Category<T> : Category where T : class
    {
        internal override ICategoryResults CreateResultInstance(CategoryIndex index, SearchCategoryOptions options)
        {
            // The index and options must be the ones made for this same T, because the as casts
            // yield null for any other type.
            return new CategoryResults<T>(index as CategoryIndex<T>, options as SearchCategoryOptions<T>);
        }

        internal override void UpdateResults(ICategoryResults categoryResults, CategoryIndex categoryIndex)
        {
            categoryResults.UpdateCategoryIndex(categoryIndex);
        }

        internal override async Task<CategoryIndex> BuildIndexAsync(ISearchCategoryProvider provider)
        {
            return new CategoryIndex<T>(await provider.BuildCategoryIndexAsync<T>(this));
        }

        public SearchCategoryOptions<T> CreateOptions(int collapsedCount, int maxVisibleCount, Func<T, ISearchItem<T>> searchItemFactoryMethod, Func<ISearchItemHeader> headerItemFactoryMethod, Func<ISearchItem> separatorFactoryMethod)
        {
            return new SearchCategoryOptions<T>(this, collapsedCount, maxVisibleCount, searchItemFactoryMethod, headerItemFactoryMethod, separatorFactoryMethod);
        }
    }
}
