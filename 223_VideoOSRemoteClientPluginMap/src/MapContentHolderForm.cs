#region Using directives

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Events;

#endregion

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Content holder for the map.
    /// </summary>
    public class MapContentHolderForm : ContentHolderFormBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The map itself is added later; the holder starts empty at 320 by 256.
        /// </summary>
        public MapContentHolderForm()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// UseDefaultDraggingCursors
        /// </summary>
        public override bool UseDefaultDraggingCursors
        {
            get
            {
                // Always false for the map holder.
                return false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit dispose; the base class is
            // always disposed.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MapContentHolderForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "MapContentHolderForm";
			this.Size = new System.Drawing.Size(320, 256);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
