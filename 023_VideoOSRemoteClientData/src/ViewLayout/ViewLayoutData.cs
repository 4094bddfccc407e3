/*
 * Bundles a view layout with what a list needs to display it: an icon source, a name and the group
 * it belongs to.
 */
using System.Xml.Serialization;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    public class ViewLayoutData
    {
        private VideoOSIconSourceBase _iconSource;
        private string _name = ""; //not null
        private ViewLayout _layout;
        private ViewLayoutGroup _group;

        public ViewLayoutData(VideoOSIconSourceBase iconSource, string name, ViewLayout layout,
            ViewLayoutGroup group)
        {
            _iconSource = iconSource;
            _name = name;
            _layout = layout;
            _group = group;
        }

        /// <summary>
        /// The only settable member; Name, Layout and Group cannot change after construction.
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            get => _iconSource;
            set => _iconSource = value;
        }

        public string Name => _name;

        public ViewLayout Layout => _layout;

        public ViewLayoutGroup Group => _group;
    }
}
