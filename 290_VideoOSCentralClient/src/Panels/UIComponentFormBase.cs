/*
 * Base user control whose own appearance (font, size, scrolling, accessibility text and similar)
 * is loaded from its resource file at construction. Subclasses can also pass in a separate
 * ResourceManager for their strings; the parameterless constructor passes null, so
 * StringResourceManager is then null.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.Client;
using System.Resources;

namespace VideoOS.Central.Client.Panels
{
	public class UIComponentFormBase : System.Windows.Forms.UserControl
	{
		protected ResourceManager _stringResourceManager;
		public UIComponentFormBase() : this(null) {	}
		public UIComponentFormBase(ResourceManager stringResourceManager)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_stringResourceManager = stringResourceManager;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(UIComponentFormBase));
			// 
			// UIComponentFormBase
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "UIComponentFormBase";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

        /// <summary>
        /// Static and declared with new, so it hides Control.PreferredSize only when accessed
        /// through this type, and always reports 0 by 0.
        /// </summary>
        public static new System.Drawing.Size PreferredSize { get { return new Size(0,0); }}

        public System.Resources.ResourceManager StringResourceManager
		{
			get
			{
				return _stringResourceManager;
			}
		}
	}
}
