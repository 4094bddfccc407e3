using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Search;
using VideoOS.SearchProviders.RecordingsProvider.Properties;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    /// <summary>
    /// Example plug-in that generates events from sequences. If a sequence is found then an event is
    /// generated at the time stamp of the trigger to the sequence (the start time). The plug-in searches
    /// for 'RecordingWithTrigger' sequences. A sequence consist of a start time and an end time plus
    /// metadata. An example is a 'recording' sequence where the start time is when the recording started
    /// and the end time is when the recording ended. Depending on the configuration a recording is started
    /// by some event or the recording can be time scheduled.
    /// </summary>
    public class RecordingsProviderPlugin : SearchProviderPlugin
    {
        private SearchAttributeCategory _searchAttributeCategory;
        private object _themeChangedSubscription;
        private bool _initialized;
        public override Guid Id { get; } = new Guid("86E6BD64-65C4-4665-A71D-F13B17354B1E");

        public override string Name { get; } = "RecordingsProvider";
        public override SearchAttributeCategory SearchAttributeCategory
        {
            get { return _searchAttributeCategory; }
        }

        public override SearchDefinition CreateSearchDefinition()
        {
            return new RecordingsSearchDefinition();
        }
        public override void Init()
        {
            // To avoid duplicate registrations when opening protocol communication is established
            if (!_initialized)
            {
                // The handle is kept so Close can unregister the same receiver; without it theme
                // messages would keep arriving after the plug-in is closed.
                _themeChangedSubscription = EnvironmentManager.Instance.RegisterReceiver(HandleThemeChanged, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
                // The category must exist before the icon update below, because
                // UpdateSearchAttributeCategoryIcon writes to its Icon property.
                _searchAttributeCategory = new SearchAttributeCategory { Name = Strings.SearchCategoryName, Attributes = new SearchAttribute[0] };
                UpdateSearchAttributeCategoryIcon();
                // Set last, so a repeated Init after this point registers no second theme
                // receiver.
                _initialized = true;
            }
        }

        public override void Close()
        {
            if (_themeChangedSubscription != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedSubscription);
            }
        }

        private object HandleThemeChanged(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            UpdateSearchAttributeCategoryIcon();
            return null;
        }

        private void UpdateSearchAttributeCategoryIcon()
        {
            // Themes other than dark and light leave the current icon unchanged.
            var newTheme = ClientControl.Instance.Theme.ThemeType;
            ImageSource themeIcon = null;
            switch (newTheme)
            {
                case ThemeType.DarkTheme:
                    themeIcon = LoadResource(GetType().Namespace + ".Icons.Dark.Sequence.png");
                    break;
                case ThemeType.LightTheme:
                    themeIcon = LoadResource(GetType().Namespace + ".Icons.Light.Sequence.png");
                    break;
            }
            // A missing resource yields null, and then the previous icon is kept rather than
            // cleared.
            if (themeIcon != null)
            {
                _searchAttributeCategory.Icon = themeIcon;
            }
        }

        /// <summary>
        /// Returns null when the assembly holds no resource with this key.
        /// </summary>
        private static ImageSource LoadResource(string resourceKey)
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var bitmapImage = new BitmapImage();
            using (var stream = assembly.GetManifestResourceStream(resourceKey))
            {
                if (stream == null)
                    return null;

                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // OnLoad reads the whole image during EndInit, so the bitmap stays usable after
                // the using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }
    }
}
