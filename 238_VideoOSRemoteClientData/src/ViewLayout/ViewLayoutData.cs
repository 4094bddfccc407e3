/*
 * Pairs a view layout with its display name, icon source and layout group. Name, Layout and Group
 * are fixed by the constructor, while IconSource can be replaced later.
 */
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    public class ViewLayoutData
    {
        private VideoOSIconSourceBase _iconSource;
        /// <summary>
        /// The "" initializer is always overwritten by the constructor, so Name is null whenever
        /// null is passed.
        /// </summary>
        private string _name = "";
        private ViewLayout _layout;
        private ViewLayoutGroup _group;

        public ViewLayoutData(VideoOSIconSourceBase iconSource, string name, ViewLayout layout, ViewLayoutGroup group)
        {
            _iconSource = iconSource;
            _name = name;
            _layout = layout;
            _group = group;
        }

        public VideoOSIconSourceBase IconSource
        {
            get { return _iconSource; }
            set { _iconSource = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public ViewLayout Layout
        {
            get { return _layout; }
        }

        public ViewLayoutGroup Group
        {
            get { return _group; }
        }
    }
}
