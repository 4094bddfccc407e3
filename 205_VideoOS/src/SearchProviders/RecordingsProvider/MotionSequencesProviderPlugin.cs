/*
 * Exposes motion-sequence search as a search provider. Init builds a category with a display name,
 * the motion icon and no attributes. CreateSearchDefinition returns a SequenceSearchDefinition
 * bound to the motion sequence type, so searches ask for motion sequences only. Init must run
 * before SearchAttributeCategory returns a value, and Close releases the category's icon.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.SearchProviders.RecordingsProvider.Properties;
using Icons = VideoOS.SearchProviders.RecordingsProvider.Properties.Icons;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    public class MotionSequencesProviderPlugin : SearchProviderPlugin
    {
        private SearchAttributeCategory _searchAttributeCategory;

        /// <summary>
        /// Guards Init so repeated calls keep the first category, and tells Close whether there is
        /// an icon to dispose.
        /// </summary>
        private bool _initialized;
        
        public override SearchAttributeCategory SearchAttributeCategory
        {
            get { return _searchAttributeCategory; }
        }
        
        public override SearchDefinition CreateSearchDefinition()
        {
            return new SequenceSearchDefinition(DataType.SequenceTypeGuids.MotionSequence);
        }
        
        public override void Init()
        {
            if (!_initialized)
            {
                _searchAttributeCategory = new SearchAttributeCategory
                {
                    Name = Strings.MotionsSequencesSearchCategoryName,
                    Attributes = new SearchAttribute[] { },
                    Icon = Icons.Motion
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

        public override Guid Id { get; } = new Guid("0BE9585D-ECFE-4142-BE82-A962157F7090");

        public override string Name { get; } = "MotionSequencesProvider";
    }
}
