/*
 * Provides a three-pane view layout: one tall pane on the left and two stacked panes on the right,
 * with coordinates running from 0 to 1000 on each axis. The static constructor loads the string
 * resources, the pane rectangles and the icon once, so every instance shares them. Init puts a new
 * Transact view item in slot 0, the left pane.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Common.Plugin;
using System.ComponentModel;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.Transact.Cache;
using VideoOS.Transact;
using VideoOS.Transact.Version;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    public class ViewLayoutTransact2 : ViewLayoutBase, IPluginExporter
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayoutTransact2()
        {
            _stringResourceManager = null;
            Assembly assemb = Assembly.GetExecutingAssembly();
            string name = assemb.GetName().Name;
            // The resource base name is the assembly name plus ".resources.Strings", so renaming
            // the assembly or moving the resource file breaks the lookup.
            _stringResourceManager = new ResourceManager(name + ".resources.Strings", assemb);

            // Index 0 is the left half at full height (x 0 to 500, y 0 to 1000), index 1 is the
            // top right quarter and index 2 is the bottom right quarter; Size reports this length,
            // 3.
            _viewLayoutArray = new Rectangle[3];
            _viewLayoutArray[0] = new Rectangle(0, 0, 500, 1000);
            _viewLayoutArray[1] = new Rectangle(500, 0, 500, 500);
            _viewLayoutArray[2] = new Rectangle(500, 500, 500, 500);

            // The embedded resource name must match exactly, including its spaces and plus sign,
            // or the icon cannot be loaded while the type initializes.
            _viewLayoutIcon = Image.FromStream(assemb.GetManifestResourceStream(name + ".resources.white 1 + 2.png"));
        }

        public ViewLayoutTransact2()
        {
        }

        public override Guid Id
        {
            // A new Guid is built on each get, but it always holds the same value; changing the
            // literal gives the layout a new identity.
            get { return new Guid("992A3A07-2044-444c-856E-B8AD6068A502"); }
        }

        /// <summary>
        /// The name to display for the user to choose this viewlayout
        /// </summary>
        public override string DisplayName
        {
            get { return VersionConstants.PluginViewLayoutDisplayName; }
        }

        /// <summary>
        /// An icon displayed for the user to choose this viewlayout
        /// </summary>
        public override Image Icon
        {
            get { return _viewLayoutIcon; }
        }

        /// <summary>
        /// Return the number of viewitems this layout is defined for
        /// </summary>
        public override int Size
        {
            get { return _viewLayoutArray.Length; }
        }

        public override Rectangle[] ViewLayoutArray
        {
            // Returns the shared static array itself, so changing an element changes the layout
            // for every instance.
            get { return _viewLayoutArray; }
        }

        public override void Init(IControllerManager controlManager, View view)
        {
            TransactViewItem viewItem = (TransactViewItem)TransactContentType.CreateViewItem();
            // Slot 0 maps to the full-height left rectangle. The cast throws if CreateViewItem
            // returns a different type.
            view.ViewItems.ReplaceAt(0, viewItem);
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
