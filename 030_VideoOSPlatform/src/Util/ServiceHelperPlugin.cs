/*
 * Hidden plugin definition that registers the service helper with the platform and supplies a
 * single background plugin, ServiceHelperBackground, which does the messaging setup. Init does
 * nothing, and Close hands shutdown to ServiceUtil.Close. The plugin is kept out of the About box
 * and hidden from administration placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using VideoOS.Platform;
using VideoOS.Platform.Background;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Plugin definition for ServiceHelper - provides service management capabilities.
    /// </summary>
    class ServiceHelperPlugin : PluginDefinition
    {
        override public Guid Id
        {
            get { return _id; }
        }

        override public string Name
        {
            get { return "ServiceHelper"; }
        }

        override public Image Icon
        {
            // The icon is taken from the shared SDK image list at the tool index.
            get { return UI.Util.ImageList.Images[UI.Util.SDK_ToolIx]; }
        }

        override public void Init()
        {
        }

        override public void Close()
        {
            ServiceUtil.Close();
        }

        override public bool ExcludeFromAboutBox
        {
            get { return true; }
            // The setter discards the value, so the getter keeps returning true.
            set { }
        }

        override public List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                // The background plugin is created on the first read, and later reads return the
                // same list without adding another instance.
                if (_list.Count == 0)
                {
                    _list.Add(new ServiceHelperBackground());
                }
                return _list;
            }
        }


        override public string Manufacturer
        {
            get { return "Internal DRARIVEL Component"; }
        }

        override public string VersionString
        {
            get { return "1.0.0.0"; }
        }

        override public AdminPlacementHint AdminPlacementHint
        {
            get { return AdminPlacementHint.Hidden; }
            // The value is ignored, so placement stays Hidden.
            set { }
        }

        #region Private attributes
        Guid _id = new Guid("A1C400F7-C61E-46FF-B8A9-F268EE3DD20C");
        List<BackgroundPlugin> _list = new List<BackgroundPlugin>();
        #endregion
    }
}
