namespace SELRANO.Calbevia.UI.CustomControl.Properties
{
    /// <summary>
    /// The pictures of the custom form and its buttons, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SELRANO.Calbevia.UI.CustomControl.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Form_BG
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_BG"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Close_hover
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Close_hover"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Close_inactive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Close_inactive"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Close_pressed
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Close_pressed"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Rest_hover
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Rest_hover"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Rest_inactive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Rest_inactive"); }
        }

        internal static global::System.Drawing.Bitmap Form_Btn_Rest_pressed
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Form_Btn_Rest_pressed"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Max_hover
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Max_hover"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Max_inactive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Max_inactive"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Max_pressed
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Max_pressed"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Min_hover
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Min_hover"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Min_inactive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Min_inactive"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Btn_Min_pressed
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Btn_Min_pressed"); }
        }

        internal static global::System.Drawing.Bitmap GroupBox_Header
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GroupBox_Header"); }
        }
    }
}
