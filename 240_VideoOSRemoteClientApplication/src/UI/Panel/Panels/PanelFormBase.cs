/*
 * Provides a panel form that stacks panel control forms vertically, with a margin around each one.
 * Some of the stacked forms are chosen to share the leftover height equally. Layout is recomputed
 * on add, remove-all, margin change, the form's own resize and size changes of non-maximized panel
 * forms. Because layout itself resizes forms, a flag stops nested layout calls. PanelControlInfo
 * records each form and its maximize flag in the order the forms were added.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panel.Panels
{
	public class PanelFormBase : UIComponentFormBase
	{
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set during layout, because setting sizes raises SizeChanged and Resize, which call
        /// layout again.
        /// </summary>
        bool _IsCalculatingControlPositions = false;
        /// <summary>
        /// Static, so setting MarginSize on one instance changes the margins and PreferredSize for
        /// every PanelFormBase.
        /// </summary>
        protected static int _marginSize = 5;
        /// <summary>
        /// Entries are kept in insertion order, and index 0 is placed first at y equal to the
        /// margin.
        /// </summary>
        protected ArrayList _panelControlInfoArray = new ArrayList();

        public PanelFormBase(System.Resources.ResourceManager stringResourceManager):base(stringResourceManager)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PanelFormBase));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = Color.FromArgb( 239, 239, 247 );
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PanelFormBase";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler( PanelFormBase_Resize );
        }
        #endregion

        public static System.Drawing.Size PreferredSize
        {
            // The width is the panel's preferred width plus one margin on each side, and the
            // height is 0. For example, margin 5 and width 200 give 210.
            get{ return new System.Drawing.Size( _marginSize + PanelControlBase.PreferredSize.Width + _marginSize, 0 ); }
        }

        [Browsable(true)]
        public int MarginSize
        {
            get { return _marginSize; }
            set
            {
                _marginSize = value;
                PutPanelControlsIntoPositions();
            }
        }

		private void PanelFormBase_Resize(object sender, System.EventArgs e)
		{
            PutPanelControlsIntoPositions();
		}

        private void panelControl_SizeChanged(object sender, System.EventArgs e)
        {
            PutPanelControlsIntoPositions();
        }

		#region Layout methods

        /// <summary>
        /// Returns false, changing nothing, if the form is already a child. Maximized forms are
        /// expanded and lose their expand/collapse button. Only non-maximized forms subscribe to
        /// SizeChanged, since layout sets the heights of maximized forms.
        /// </summary>
        public bool AddPanelControlForm( PanelControlFormBase panelControlForm, bool maximizeHeight )
        {
            if( Controls.Contains( panelControlForm ))
            {
                return false;
            }
            if( maximizeHeight )
            {
                panelControlForm.Collapsed = false;
                panelControlForm.HideExpandCollapseButton = true;
            }
            else
            {
                panelControlForm.SizeChanged += panelControl_SizeChanged;
            }
            _panelControlInfoArray.Add( new PanelControlInfo( panelControlForm, maximizeHeight ));

            Controls.Add( panelControlForm );
            PutPanelControlsIntoPositions(); // position controls
            return true;
        }

        public void RemoveAllControls()
        {
            Controls.Clear();
            _panelControlInfoArray.Clear();
            // With the list now empty, this call returns at once.
            PutPanelControlsIntoPositions();
        }

        private class PanelControlInfo
        {
            public PanelControlFormBase _panelControlForm;
            public bool _maximizeHeight;

            public PanelControlInfo( PanelControlFormBase panelControlForm, bool maximizeHeight )
            {
                _panelControlForm = panelControlForm;
                _maximizeHeight = maximizeHeight;
            }
        }

        /// <summary>
        /// The height-sharing set is the explicitly maximized forms if there are any. Otherwise it
        /// is every expanded form. If every form is collapsed, the first-added form is expanded and
        /// used alone.
        /// </summary>
        private void PutPanelControlsIntoPositions()
        {
            try
            {
                if( _IsCalculatingControlPositions )
                {
                    return;
                }
                if( _panelControlInfoArray.Count == 0 )
                {
                    return;
                }
                // The flag and SuspendLayout make all moves below one layout pass, with nested
                // calls ignored.
                _IsCalculatingControlPositions = true;
                SuspendLayout();

                // Calculate maximize-height list
                ArrayList maximizedPanelControlInfoArray = new ArrayList();
                foreach( PanelControlInfo info in _panelControlInfoArray )
                {
                    if( info._maximizeHeight )
                    {
                        maximizedPanelControlInfoArray.Add(info);
                    }
                }
                if( maximizedPanelControlInfoArray.Count == 0 )
                {
                    foreach( PanelControlInfo info in _panelControlInfoArray )
                    {
                        if( !info._panelControlForm.Collapsed )
                        {
                            maximizedPanelControlInfoArray.Add(info);
                        }
                    }
                }
                if( maximizedPanelControlInfoArray.Count == 0 )
                {
                    foreach( PanelControlInfo info in _panelControlInfoArray )
                    {
                        if( !info._panelControlForm.Collapsed )
                        {
                            maximizedPanelControlInfoArray.Add(info);
                        }
                    }
                    if( maximizedPanelControlInfoArray.Count > 1)
                    {
                        maximizedPanelControlInfoArray.RemoveRange(0, maximizedPanelControlInfoArray.Count - 1);
                    }
                }
                if( maximizedPanelControlInfoArray.Count == 0 )
                {
                    PanelControlInfo info = (PanelControlInfo) _panelControlInfoArray[0];
                    info._panelControlForm.Collapsed = false;
                    maximizedPanelControlInfoArray.Add( info );
                }
                // Ensure only the bottommost panel control can be collapsed
                PanelControlInfo bottomMostPanelControl = (PanelControlInfo)_panelControlInfoArray[0];
                // The first-added form keeps its button hidden only when it alone fills the
                // height. Otherwise the button is shown again.
                if( maximizedPanelControlInfoArray.Count == 1 && maximizedPanelControlInfoArray.Contains( bottomMostPanelControl ))
                {
                    bottomMostPanelControl._panelControlForm.HideExpandCollapseButton = true; // It will still be expanded in size
                }
                else
                {
                    bottomMostPanelControl._panelControlForm.HideExpandCollapseButton = false;
                }

                // Calculate maximized availible height and height continue
                int maximizedAvailableHeight = Size.Height;
                // There are n+1 margins: one above each form plus one below the last. For example,
                // height 600 with 3 forms and margin 5 leaves 580, before the heights of forms
                // outside the set are subtracted.
                maximizedAvailableHeight -= _marginSize*(_panelControlInfoArray.Count+1); // Space between controls + first and last
                foreach( PanelControlInfo info in _panelControlInfoArray )
                {
                    if( !maximizedPanelControlInfoArray.Contains( info ))
                    {
                        maximizedAvailableHeight -= info._panelControlForm.CurrentHeight;
                    }
                }
                // Each form in the set gets at least 100 pixels, even if that overflows the form.
                // For example, 2 forms with 150 left are raised to 200 in total.
                if( maximizedAvailableHeight < maximizedPanelControlInfoArray.Count*100)
                {
                    maximizedAvailableHeight = maximizedPanelControlInfoArray.Count*100;
                }

                // Re-position
                int yPos = _marginSize;
                int maximizedPanelControlHeight = 0;
                if( maximizedPanelControlInfoArray.Count > 0 )
                {
                    // Integer division drops the remainder. For example, 301 shared by 2 gives 150
                    // each.
                    maximizedPanelControlHeight = maximizedAvailableHeight/maximizedPanelControlInfoArray.Count;                    
                }
                foreach( PanelControlInfo info in _panelControlInfoArray )
                {
                    if( maximizedPanelControlInfoArray.Contains( info ))
                    {
                        info._panelControlForm.Size = new Size( info._panelControlForm.Size.Width, maximizedPanelControlHeight );
                    }
                    // Forms outside the set keep their size and are only moved. `yPos` advances by
                    // each form's CurrentHeight plus one margin.
                    info._panelControlForm.Location = new Point( _marginSize, yPos );
                    yPos += info._panelControlForm.CurrentHeight + _marginSize;
                }

                ResumeLayout( true );
            }
            finally
            {
                _IsCalculatingControlPositions = false;
            }
        }
		#endregion
	}
}
