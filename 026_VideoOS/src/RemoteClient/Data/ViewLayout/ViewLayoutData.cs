/*
 * Pairs a ViewLayout with its display icon, name and ViewLayoutGroup; the constructor sets all of
 * them, and only Icon can change afterwards.
 */
using System.Xml.Serialization;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
	public class ViewLayoutData
	{
		private System.Drawing.Image _icon;
        private ViewLayout _layout;
        private ViewLayoutGroup _group;
		/// <summary>
		/// The constructor always overwrites this empty default with whatever name it is given,
		/// null included.
		/// </summary>
		private string _name = "";
        public ViewLayoutData(System.Drawing.Image icon, string name, ViewLayout layout, ViewLayoutGroup group)
		{
			_icon = icon;
			_name = name;
			_layout = layout;
            _group = group;
		}

		public System.Drawing.Image Icon
		{
			get { return _icon; }
			set { _icon = value; }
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
