/*
 * Lays out a set of video viewer items in a grid of cells and keeps their on-screen controls in
 * step with that layout. ChangeView builds an ordered list of View cells from GridSize and
 * HotspotViewStyles and replaces VisibleItems with an empty array of the same length, so cell i
 * shows VisibleItems[i]. Redraw then places each item's control in its cell, fills empty cells
 * with pooled logo boxes, and removes every other child control. Items holds every added item,
 * while VisibleItems holds only those assigned to cells. ImageViewerControler sends playback
 * commands, credentials and header settings to the items and forwards image events from the
 * selected one, and Redraw does nothing while IsRefresing is false, so callers can batch several
 * changes.
 */
using System;
using VideoOS.Central.ClientControl;
using VideoOS.Central.ClientControl.Controls.Playback;
using View = VideoOS.Central.ClientControl.Controls.Playback.View;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace VideoOS.Central.Client.Windows.VideoView
{
	/// <summary>
	/// A single Redraw pass decides the whole set of child controls: anything not placed in that
	/// pass is hidden and removed, so controls added to this user control from outside do not
	/// survive the next redraw.
	/// </summary>
	[ComVisible(false)]
	class MatrixView : UserControl, IMatrixViewGrid
	{
		/// <summary>
		/// Number of logo boxes handed out in the current Redraw pass; it is reset to zero at the
		/// start of each pass and used as the next index into _logoImages.
		/// </summary>
		private int _logoImageListCounter = 0;
		/// <summary>
		/// Held weakly, so if the maximized item is collected the maximized state simply ends:
		/// IsMaximized and MaximizedViewItem then report none and Redraw falls back to the grid.
		/// </summary>
		private System.WeakReference _maximizedItem = null;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every added item, whether or not it occupies a cell; credential and header settings are
		/// pushed to all of these.
		/// </summary>
		private readonly MatrixViewItemCollection _matrixViewItemCollection;
		/// <summary>
		/// Replaced with a new, empty collection sized to _views whenever the layout changes or
		/// Close runs, so cell assignments do not survive a change of GridSize or
		/// HotspotViewStyles.
		/// </summary>
		private VisibleMatrixViewItemCollection _visibleMatrixViewItemCollection;
		private ImageViewerControler _imageViews;

		/// <summary>
		/// Pool of PictureBox logos that stand in for empty cells; entries are created on demand
		/// and reused across redraws rather than disposed.
		/// </summary>
		private ArrayList _logoImages = new ArrayList();
	
		private int _gridSize = 3;
		private HotspotViewStyles _hotspotViewStyles;
		/// <summary>
		/// When false, Redraw returns at once; it starts true so the constructor's ChangeView draws
		/// immediately.
		/// </summary>
		private bool _isRefreshing = true;
		private bool _maximizeOnDoubleClick = true;

		/// <summary>
		/// Ordered layout cells; index i here matches index i in VisibleItems, and every layout
		/// adds its hotspot cells first, so the first one or two visible items get the large cells.
		/// </summary>
		private ArrayList _views = new ArrayList();
		
		public MatrixView()
		{
			InitializeComponent();

			// Items and ImageViews must exist before ChangeView, because ChangeView calls
			// ImageViews.SetHeaderSate, which iterates Items.
			_matrixViewItemCollection = new MatrixViewItemCollection(this);
			_imageViews = new ImageViewerControler(this);
	
			ChangeView();
		}

		public ImageViewerControler ImageViews
		{
			get {return _imageViews;}
		}

		[DefaultValue(true)]
		public bool MaximizeOnDoubleClick
		{
			get {return _maximizeOnDoubleClick;}
			set {_maximizeOnDoubleClick = value;}
		}

		[Browsable(false)]
		public MatrixViewItemCollection Items
		{
			get {return _matrixViewItemCollection;}
		}

		[Browsable(false)]
		public VisibleMatrixViewItemCollection VisibleItems
		{
			get {return _visibleMatrixViewItemCollection;}
		}

		[Browsable(false)]
		public IMatrixViewItem[] HotspotViewItems
		{
			get 
			{
				// Collects the item in each cell whose View is flagged as a hotspot, relying on
				// _views and VisibleItems sharing indices; an empty hotspot cell contributes a
				// null entry.
				IList hotspotViewItems=new ArrayList();
				for (int i=0; i<_views.Count; i++)
				{
					View view = _views[i] as View;
					if (view != null && view.IsHotSpot)
						hotspotViewItems.Add(VisibleItems[i]);
				}
				IMatrixViewItem[] imatrixViewItems = new IMatrixViewItem[hotspotViewItems.Count];
				hotspotViewItems.CopyTo(imatrixViewItems,0);
				return imatrixViewItems;
			}
		}

		[Browsable(false)]
		public IMatrixViewItem MaximizedViewItem
		{
			get 
			{
				if (_maximizedItem != null && _maximizedItem.IsAlive)
					return _maximizedItem.Target as IMatrixViewItem;
				else
					return null;
			}
		}

		[DefaultValue(3)]
		public int GridSize
		{
			get {return _gridSize;}
			set 
			{
				// Every set rebuilds the layout and empties all cells, even when the value is
				// unchanged.
				this._gridSize = value;
				ChangeView();
			}
		}

		[DefaultValue(HotspotViewStyles.None)]
		public HotspotViewStyles HotspotViewStyles
		{
			get {return _hotspotViewStyles;}
			set
			{
				// Like GridSize, this rebuilds the layout and drops all cell assignments.
				this._hotspotViewStyles = value;
				ChangeView();
			}
		}

		public bool IsMaximized
		{
			get 
			{
				return _maximizedItem != null && _maximizedItem.IsAlive;
			}
		}

		public void AutoSizeGrid()
		{
			// Redraw is suppressed while the grid is rebuilt and refilled, so the intermediate
			// layouts from the property sets below are never drawn; setting it back to true
			// performs one Redraw.
			this.IsRefresing = false;
			
			// Smallest square grid that fits every item: 5 items give sqrt 2.236, rounded up to 3,
			// a 3x3 grid of 9 cells; 9 items give exactly 3; 0 items give size 0 and no cells.
			this.GridSize = (int)Math.Ceiling(Math.Sqrt(Items.Count));
			// Two items instead get GridSize 1 with DoubleLeft, which produces exactly two hotspot
			// cells, each full width and half height, stacked top and bottom.
			if (Items.Count == 2)
			{
				this.GridSize = 1;
				this.HotspotViewStyles = HotspotViewStyles.DoubleLeft;
			}
			else
				this.HotspotViewStyles = HotspotViewStyles.None;

			// Fills cells in layout order, so Items[i] goes into cell i; this must come after the
			// property sets, since each of them replaces VisibleItems with an empty collection.
			for (int i=0; i<Items.Count; i++)
			{
				VisibleItems[i] = Items[i]; 
			}
			
			this.IsRefresing = true;
		}

		public void Maximize(IMatrixViewItem viewItem, bool maximize)
		{
			// Unmaximizing ignores viewItem and clears whichever item was maximized.
			if (!maximize)
			{
				_maximizedItem = null;
			}
			else
			{
				_maximizedItem = new System.WeakReference(viewItem);
			}
			
			Redraw();
		}

		/// <summary>
		/// Raised only when a connected VideoViewerMatrixItem is clicked, after selection has moved
		/// to it.
		/// </summary>
		internal event System.EventHandler OnClickEvent;

		internal bool IsRefresing
		{
			get {return _isRefreshing;}
			set 
			{
				// Only setting true redraws, which applies any changes made while refreshing was
				// off.
				if (value)
				{
					_isRefreshing = true;
					this.Redraw();
				}
				else
					_isRefreshing = false;
			}
		}
		
		private void ChangeView()
		{
#region Change view
			// Starts a fresh cell list; View arguments read as x, y, width and height in grid
			// cells plus a hotspot flag, as the None layout (column j, row i, size 1x1) shows.
			_views = new ArrayList();
			_logoImageListCounter = 0;
			
			switch(this.HotspotViewStyles)
			{
				case HotspotViewStyles.TopLeft:
					// A (GridSize-1)-square hotspot top-left, then a right column of GridSize-1
					// cells, then a bottom row of GridSize cells; GridSize 3 gives a 2x2 hotspot
					// plus 2 + 3 small cells, 6 in all.
					_views.Add(new View(this, 0, 0, this.GridSize-1, this.GridSize-1, true));
					
					for (int i=0; i<this.GridSize-1; i++)
					{
						_views.Add(new View(this, this.GridSize-1, i ,1,1, false));
					}
				
					for (int i=0; i<this.GridSize; i++)
					{
						_views.Add(new View(this, i, this.GridSize-1 ,1,1, false));
					}
					
					break;
				case HotspotViewStyles.TopRight:
					// The hotspot moves one column right; the left column is its cell at (0,0)
					// followed by rows 1 to GridSize-2, then the full bottom row.
					_views.Add(new View(this, 1, 0, this.GridSize-1, this.GridSize-1, true));
					
					_views.Add(new View(this, 0, 0, 1,1, false));
					for (int i=1; i<this.GridSize-1; i++)
					{
						_views.Add(new View(this, 0, i ,1,1, false));
					}
				
					for (int i=0; i<this.GridSize; i++)
					{
						_views.Add(new View(this, i, this.GridSize-1 ,1,1, false));
					}
					
					break;

				case HotspotViewStyles.BottomLeft:
					// The hotspot starts one row down; the full top row is added first, then the
					// right column from row 1 downward.
					_views.Add(new View(this, 0, 1, this.GridSize-1, this.GridSize-1, true));
					
					for (int i=0; i<this.GridSize; i++)
					{
						_views.Add(new View(this, i, 0, 1,1, false));
					}

					for (int i=1; i<this.GridSize; i++)
					{
						_views.Add(new View(this, this.GridSize-1, i ,1,1, false));
					}
					
					break;

				case HotspotViewStyles.BottomRight:
					// Hotspot at (1,1); the full top row first, then the left column from row 1
					// downward.
					_views.Add(new View(this, 1, 1, this.GridSize-1, this.GridSize-1, true));
					
					for (int i=0; i<this.GridSize; i++)
					{
						_views.Add(new View(this, i, 0, 1,1, false));
					}
				
					_views.Add(new View(this, 0, 1, 1,1, false));
					for (int i=2; i<this.GridSize; i++)
					{
						_views.Add(new View(this, 0, i ,1,1, false));
					}
					
					break;
				case HotspotViewStyles.DoubleTop:
					// Two half-width, half-height hotspots side by side on top; the bottom half
					// holds GridSize/2 (integer) rows of GridSize unit-wide cells, stretched to
					// fill it. GridSize 3: hotspots 1.5 square at x 0 and 1.5, one row with
					// viewHeight 1.5/1 = 1.5, three cells at y 1.5, 5 cells in all. GridSize 4:
					// viewHeight 1, two rows of four.
					if (GridSize > 1)
					{
						_views.Add(new View(this, 0, 0, this.GridSize/2.0, this.GridSize/2.0, true));
						_views.Add(new View(this, this.GridSize/2.0, 0, this.GridSize/2.0, this.GridSize/2.0, true));
						
						for (int i=0; i<this.GridSize/2; i++)
						{
							double viewHeight=(this.GridSize/2.0)/(this.GridSize/2);
							for (int j=0; j<this.GridSize; j++)
							{
								_views.Add(new View(this, j, i*viewHeight+this.GridSize/2.0 ,1,viewHeight, false));
							}
						}
					}
					else
					{
						// With GridSize 1 the two hotspots split the whole area left and right,
						// 0.5 wide each.
						_views.Add(new View(this, 0, 0, this.GridSize/2.0, this.GridSize, true));
						_views.Add(new View(this, this.GridSize/2.0, 0, this.GridSize/2.0, this.GridSize, true));
					}
					
					break;
				case HotspotViewStyles.DoubleBottom:
					// DoubleTop mirrored: hotspots in the lower half at y GridSize/2.0, and the
					// small rows start at y 0.
					if (GridSize > 1)
					{
						_views.Add(new View(this, 0, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, true));
						_views.Add(new View(this, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, true));
						
						for (int i=0; i<this.GridSize/2; i++)
						{
							double viewHeight=(this.GridSize/2.0)/(this.GridSize/2);
							for (int j=0; j<this.GridSize; j++)
							{
								_views.Add(new View(this, j, i*viewHeight ,1,viewHeight, false));
							}
						}
					}
					else
					{
						_views.Add(new View(this, 0, 0, this.GridSize/2.0, this.GridSize, true));
						_views.Add(new View(this, this.GridSize/2.0, 0, this.GridSize/2.0, this.GridSize, true));
					}
					
					break;
				case HotspotViewStyles.DoubleLeft:
					// Two hotspots stacked in the left half; the right half gets GridSize rows,
					// each split into GridSize/2 columns of width (GridSize/2.0)/(GridSize/2).
					// GridSize 3: width 1.5, one column at x 1.5, three cells, so 5 in all.
					if (GridSize > 1)
					{
						_views.Add(new View(this, 0, 0, this.GridSize/2.0, this.GridSize/2.0, true));
						_views.Add(new View(this, 0, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, true));
						
						for (int i=0; i<this.GridSize; i++)
						{
							double viewWidth=(this.GridSize/2.0)/(this.GridSize/2);
							for (int j=0; j<this.GridSize/2; j++)
							{
								_views.Add(new View(this, j*viewWidth+this.GridSize/2.0, i ,viewWidth,1, false));
							}
						}
					}
					else
					{
						// For GridSize 1 the hotspots split the whole area top and bottom; this is
						// the layout AutoSizeGrid picks for two items.
						_views.Add(new View(this, 0, 0, this.GridSize, this.GridSize/2.0, true));
						_views.Add(new View(this, 0, this.GridSize/2.0, this.GridSize, this.GridSize/2.0, true));
					}
					break;
				case HotspotViewStyles.DoubleRight:
					// DoubleLeft mirrored: hotspots in the right half, and the small columns start
					// at x 0.
					if (GridSize > 1)
					{
						_views.Add(new View(this, this.GridSize/2.0, 0, this.GridSize/2.0, this.GridSize/2.0, true));
						_views.Add(new View(this, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, this.GridSize/2.0, true));
						
						
						for (int i=0; i<this.GridSize; i++)
						{
							double viewWidth=(this.GridSize/2.0)/(this.GridSize/2);
							for (int j=0; j<this.GridSize/2; j++)
							{
								_views.Add(new View(this, j*viewWidth, i ,viewWidth, 1, false));
							}
						}
					}
					else
					{
						_views.Add(new View(this, 0, 0, this.GridSize, this.GridSize/2.0, true));
						_views.Add(new View(this, 0, this.GridSize/2.0, this.GridSize, this.GridSize/2.0, true));
					}
					break;
				case HotspotViewStyles.None:
					// Plain GridSize by GridSize grid, added row by row; GridSize 0 yields no
					// cells.
					for (int i=0; i<this.GridSize; i++)
					{
						for (int j=0; j<this.GridSize; j++)
						{
							_views.Add(new View(this, j, i ,1,1, false));
						}
					}
					break;
			}
#endregion
			// Must follow the switch, since its size is taken from _views.Count; any previous cell
			// assignments are dropped here.
			_visibleMatrixViewItemCollection = new VisibleMatrixViewItemCollection(this);
			// Pushes header flags to all items; Redraw then places the empty grid, which shows
			// only logos until cells are assigned.
			ImageViews.SetHeaderSate();
			Redraw();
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
			this.Name = "MatrixView";
			this.Resize += new System.EventHandler(this.MatrixView_Resize);

		}
#endregion


		/// <summary>
		/// Control bounds are reapplied on every resize; in the maximized case the item's size
		/// comes straight from Width and Height.
		/// </summary>
		private void MatrixView_Resize(object sender, System.EventArgs e)
		{
			Redraw();
		}

		#region Redraw Code
		private void Redraw()
		{
			if (IsRefresing)
			{
				// SuspendLayout pairs with ResumeLayout(true) below, so the many bound changes
				// cause a single layout pass.
				this.SuspendLayout();
				// Restarting the counter lets this pass reuse pooled logo boxes from index 0.
				_logoImageListCounter = 0;
				IList newControls = new ArrayList();
	
				if (MaximizedViewItem == null)
				{
					RedrawNotMaximized(newControls);
				}
				else
				{
					RedrawMaximized(newControls);
				}
	
				// Remove all controls not useed any more
				for (int i=Controls.Count-1; i>=0; i--)
				{
					// Walks backwards because RemoveAt shifts later indices; controls are hidden
					// before removal and not disposed, so pooled logos and item controls can be
					// added back later.
					Control control = Controls[i] as Control;
					if (!newControls.Contains(control))
					{
						control.Visible = false;
						Controls.RemoveAt(i);
					}
				}
	
				// Remove all unused logoImages
				for (int i=_logoImageListCounter;i<_logoImages.Count;i++)
				{
					// Logo boxes beyond those used this pass are hidden and detached as well; they
					// stay in the pool for later passes.
					Control control = _logoImages[i] as Control;
					if (control != null && !newControls.Contains(control))
					{
						control.Visible = false;
						Controls.Remove(control);
					}
				}
	
				this.ResumeLayout(true);
				this.Refresh();
			}
		}

		private void RedrawNotMaximized(IList newControls)
		{
			for (int i=0; i<_views.Count; i++)
			{
				Control control;
				// An empty cell takes the next pooled logo; with three empty cells and one pooled
				// box, the counter goes 1, 2, 3 and two new boxes are created.
				if (this.VisibleItems[i] == null)
				{
					_logoImageListCounter++;
					if (_logoImages.Count < _logoImageListCounter)
					{
						// Create image
						PictureBox logoBox = new PictureBox();
						// The resource name is the executing assembly's name plus a fixed suffix;
						// if the resource is absent the box has no image and shows only its white
						// background and border.
						System.IO.Stream iconStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Resources.logo_watermark.png");
						if (iconStream != null)
						{
							using (iconStream)
							using (Image logoImage = Image.FromStream(iconStream))
							{
								// Copied into a new Bitmap because GDI+ needs the source stream
								// kept open for the life of an image built from it; the copy lets
								// both the stream and the source image be disposed here.
								logoBox.Image = new Bitmap(logoImage);
							}
						}
						logoBox.SizeMode = PictureBoxSizeMode.StretchImage;
						logoBox.BorderStyle = BorderStyle.FixedSingle;
                        logoBox.BackColor = Color.White;
						// Logo clicks reach the shared handlers too; since a PictureBox is neither
						// a VideoViewerMatrixItem nor an IMatrixItemConnecter, they only raise
						// this control's Click and DoubleClick.
						logoBox.Click += new EventHandler(this.MatrixView_Click);
						logoBox.DoubleClick += new EventHandler(this.MatrixView_DoubleClick);
						_logoImages.Add(logoBox);
					}
					control = _logoImages[_logoImageListCounter-1] as Control;
				}
				else
					control = this.VisibleItems[i] as Control;
                // Pixel bounds come from the cell's View; the collected controls feed Redraw's
                // removal step, so anything not added to newControls is dropped.
                View view = _views[i] as View;
                control.Location = new System.Drawing.Point(view.PixelX, view.PixelY);
                control.Size = new System.Drawing.Size(view.PixelWidth, view.PixelHeight);
                control.Visible = true;
                newControls.Add(control);
                if (!Controls.Contains(control))
                    Controls.Add(control);
			}
			
			// Normalizes selection among visible viewer items: the first selected one in cell
			// order stays selected and others are cleared; if none is selected, the first viewer
			// item in cell order is selected, whether or not it is connected.
			VideoViewerMatrixItem selctedItem = null;
			VideoViewerMatrixItem firstConnectedViewerMatrixItem = null;
			foreach (IMatrixViewItem matrixViewItem in VisibleItems)
			{
				VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
				if (viewerMatrixItem != null)
				{
					if (firstConnectedViewerMatrixItem == null)
						firstConnectedViewerMatrixItem = viewerMatrixItem;

					if (viewerMatrixItem.IsSelected)
					{
						if (selctedItem == null)
							selctedItem = viewerMatrixItem;
						else
							viewerMatrixItem.IsSelected = false;
					}
				}
			}
			if (selctedItem == null && firstConnectedViewerMatrixItem != null)
			{
				firstConnectedViewerMatrixItem.IsSelected= true;
			}
		}

		private void RedrawMaximized(IList newControls)
		{
			// Only the maximized item is added to newControls, so Redraw hides and removes every
			// other child, logos included; the item fills the area inside DockPadding, so 800x600
			// with 5 px padding all round gives 790x590 at (5,5).
			Control control = MaximizedViewItem as Control;
			control.Location = new System.Drawing.Point(this.DockPadding.Left, this.DockPadding.Top);
			control.Size = new System.Drawing.Size(this.Width - this.DockPadding.Left - this.DockPadding.Right, this.Height - this.DockPadding.Top - this.DockPadding.Bottom);
			control.Visible = true;
			newControls.Add(control);
			if (!Controls.Contains(control))
				Controls.Add(control);

		}
		#endregion

		private void MatrixView_Click(object sender, EventArgs e)
		{
			// Selection moves only when the sender is a connected VideoViewerMatrixItem; all
			// visible viewers are deselected first, so exactly one remains selected. The control's
			// own Click is raised for every sender.
			VideoViewerMatrixItem viewerMatrixItem = sender as VideoViewerMatrixItem;
			if (viewerMatrixItem != null && viewerMatrixItem.IsConnected)
			{
				foreach (IMatrixViewItem matrixViewItem in this.VisibleItems)
				{
					VideoViewerMatrixItem selctedViewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
					if (selctedViewerMatrixItem != null)
					{
						selctedViewerMatrixItem.IsSelected = false;
					}
				}
				viewerMatrixItem.IsSelected = true;

				if (OnClickEvent != null)
					OnClickEvent(sender, e);
			}
				
			this.OnClick(e);
		}
		
		private void MatrixView_DoubleClick(object sender, EventArgs e)
		{
			// Toggles through the item's IsMaximized, Restore and Maximize; the control's
			// DoubleClick is raised whether or not MaximizeOnDoubleClick is set.
			if (MaximizeOnDoubleClick)
			{
				IMatrixItemConnecter viewerMatrixItem = sender as IMatrixItemConnecter;
				if (viewerMatrixItem != null)
				{
					if (viewerMatrixItem.IsMaximized)
						viewerMatrixItem.Restore();
					else
						viewerMatrixItem.Maximize();
				}
			}
			this.OnDoubleClick(e);
		}

		#region Event handling

		internal delegate void ImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);

		/// <summary>
		/// ImageReceived is a delegate field rather than an event, so code in this assembly can
		/// assign or invoke it directly; the sender passed on is this MatrixView, not the viewer
		/// that produced the image.
		/// </summary>
		protected virtual void OnImageReceived(ImageReceivedEventArgs e)
		{
			if (ImageReceived != null)
			{
				ImageReceived(this, e);
			}
		}
		
		internal MatrixView.ImageReceivedEventHandler ImageReceived;
		#endregion

		#region public methods
		/// <summary>
		/// SetAttributes, SetImageQuality and SendAUXcommandToAllDrivers each pass their argument
		/// to every visible VideoViewerMatrixItem; empty cells and items without a cell are
		/// skipped.
		/// </summary>
		public void SetAttributes(string attributes)
		{
			foreach (IMatrixViewItem matrixViewItem in this.VisibleItems)
			{
				VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
				if (viewerMatrixItem != null)
				{
					viewerMatrixItem.SetAttributes(attributes);
				}
			}
		}
	
		public void SetImageQuality(int imageQuality)
		{
			foreach (IMatrixViewItem matrixViewItem in this.VisibleItems)
			{
				VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
				if (viewerMatrixItem != null)
				{
					viewerMatrixItem.SetImageQuality(imageQuality);
				}
			}
		}
		
		public void SendAUXcommandToAllDrivers(PtzPanelControlForm.PtzEventArgs.PtzTypes ptzType)
		{
			foreach (IMatrixViewItem matrixViewItem in this.VisibleItems)
			{
				VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
				if (viewerMatrixItem != null)
				{
					viewerMatrixItem.PtzCommand(ptzType);
				}
			}
		}
		
		/// <summary>
		/// Closes viewer items in cells, then drops all assignments by swapping in an empty
		/// collection of the same size; Items and its subscriptions are untouched and no Redraw
		/// happens here, so old controls stay on screen until the next Redraw.
		/// </summary>
		public void Close()
		{
			foreach (IMatrixViewItem matrixViewItem in this.VisibleItems)
			{
				VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
				if (viewerMatrixItem != null)
				{
					viewerMatrixItem.Close();
				}
			}
			_visibleMatrixViewItemCollection = new MatrixView.VisibleMatrixViewItemCollection(this);
		}
		#endregion
		#region internal classes

		#region ImageViewerControler
		/// <summary>
		/// Shared playback and display state for the grid; commands go to visible items, while
		/// credentials, port and header flags go to every item in Items.
		/// </summary>
		internal class ImageViewerControler
		{
			MatrixView _matrixView = null;

			private ImageViewerControler()
			{
			}

			internal ImageViewerControler(MatrixView matrixView)
			{
				_matrixView = matrixView;
			}

			public DateTime Time
			{
				get
				{
					return _time;
				}
				set
				{
					// Stores the shared time, seeks every connected visible viewer to it, and
					// raises AllAtEnd with null event data when every visible viewer reports
					// AtEnd; AtEnd is checked on unconnected viewers too, and a grid with no
					// viewers counts as all at end.
					_time = value;
					bool allAtEnd = true;
					foreach(IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null)
						{
							if (!viewerMatrixItem.AtEnd)
								allAtEnd = false;
							if (viewerMatrixItem.IsConnected)
								viewerMatrixItem.GoTo(_time);
						}
					}
					if (allAtEnd)
					{
						if (_onAllAtEnd != null)
							_onAllAtEnd (this, null);
					}
				}
			}

			public void Recorder(RecorderCommands command)
			{
				// A connected selected item gets the command alone; otherwise every connected
				// visible viewer gets it.
				if (SelectedItem != null && SelectedItem.IsConnected)
					SelectedItem.Recorder(command);
				else
				{
					foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null && viewerMatrixItem.IsConnected)
						{
							viewerMatrixItem.Recorder(command);
						}
					}

				}
			}

			public void Connect()
			{
				foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
				{
					VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
					if (viewerMatrixItem != null)
					{
						viewerMatrixItem.Connect();
					}
				}
			}

			public void ShowLive(bool goLive)
			{
				foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
				{
					VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
					if (viewerMatrixItem != null)
					{
						viewerMatrixItem.ShowLive(goLive);
					}
				}
			}

			/// <summary>
			/// Consulted only for the very first image received; see imageView_ImageReceived.
			/// </summary>
			public bool ForwardOnAnyImage
			{
				get {return _forwardOnAnyImage;}
				set {_forwardOnAnyImage = value;}
			}

			public void StopAtSequenceEnd(bool stop)
			{
				foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
				{
					VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
					if (viewerMatrixItem != null)
					{
						viewerMatrixItem.StopAtSequenceEnd(stop);
					}
				}
			}

			public event System.EventHandler AllAtEnd
			{
				add { _onAllAtEnd += value;}
				remove { _onAllAtEnd -= value;}
			}
	
			/// <summary>
			/// Setting any of the four header flags re-pushes all four to every item through
			/// SetHeaderSate.
			/// </summary>
			public bool HeaderVisible
			{
				get {return _headerVisible;}
				set 
				{
					_headerVisible = value;
					SetHeaderSate();
				}
			}

			public bool DisplayCameraName
			{
				get {return _displayCameraName;}
				set 
				{
					_displayCameraName = value;
					SetHeaderSate();
				}
			}
			
			public bool DisplayTimestamp
			{
				get {return _displayTimestamp;}
				set 
				{
					_displayTimestamp = value;
					SetHeaderSate();
				}
			}
			
			public bool DisplayLiveIndicator
			{
				get {return _displayLiveIndicator;}
				set 
				{
					_displayLiveIndicator = value;
					SetHeaderSate();
				}
			}

			public VideoViewer SelectedItem
			{
				// Returns the first selected visible viewer in cell order, or null; Redraw
				// normally leaves at most one selected.
				get 
				{
					VideoViewerMatrixItem selectedItem = null;
					foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null && viewerMatrixItem.IsSelected)
						{
							if (selectedItem == null)
								selectedItem = viewerMatrixItem;
						}
					}
					return selectedItem;
				}
				set
				{
					// Null is ignored rather than clearing selection; a non-null value is selected
					// even if it is not in a visible cell, after all visible viewers are cleared.
					if (value != null)
					{
						foreach (IMatrixViewItem matrixViewItem in _matrixView.VisibleItems)
						{
							VideoViewerMatrixItem matrixViewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
							if (matrixViewerMatrixItem != null)
							{
								matrixViewerMatrixItem.IsSelected = false;
							}
						}
						value.IsSelected = true;
					}
				}
			}

			public string UserName
			{
				get {return _userName;}
				set 
				{
					// Credentials are applied to every current item, and
					// MatrixViewItemCollection.Add hands them to later items whose own value is
					// null.
					_userName = value;
					foreach (IMatrixViewItem matrixViewItem in _matrixView.Items)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null)
						{
							viewerMatrixItem.UserName = _userName;
						}
					}
				}
			}

			public string Password
			{
				get {return _password;}
				set 
				{
					_password = value;
					foreach (IMatrixViewItem matrixViewItem in _matrixView.Items)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null)
						{
							viewerMatrixItem.Password = _password;
						}
					}
				}
			}

			public int EnginePort
			{
				get {return _port;}
				set
				{
					// Reaches current items only; Add does not copy the port to items added later.
					_port = value;
					foreach (IMatrixViewItem matrixViewItem in _matrixView.Items)
					{
						VideoViewerMatrixItem viewerMatrixItem = matrixViewItem as VideoViewerMatrixItem;
						if (viewerMatrixItem != null)
						{
							viewerMatrixItem.EnginePort = _port;
						}
					}
				}
			}

			#region internal methods

			/// <summary>
			/// Copies the four flags to every VideoViewerMatrixItem in Items, including those not
			/// in a cell.
			/// </summary>
			internal void SetHeaderSate()
			{
				foreach (IMatrixViewItem matrixViewItem in _matrixView.Items)
				{
					VideoViewerMatrixItem imageView = matrixViewItem as VideoViewerMatrixItem;
					if (imageView != null)
					{
						imageView.HeaderVisible = HeaderVisible;
						imageView.DisplayCameraName = DisplayCameraName;
						imageView.DisplayTimestamp = DisplayTimestamp;
						imageView.DisplayLiveIndicator = DisplayLiveIndicator;
					}
				}
			}

			/// <summary>
			/// Forwards images from the currently selected viewer, and also the first image
			/// received from any viewer when ForwardOnAnyImage is true; firstTime is cleared after
			/// any image, forwarded or not. SelectedItem rescans the cells on each image.
			/// </summary>
			internal void imageView_ImageReceived(object sender, ImageReceivedEventArgs e)
			{
				// only fire events from selected item
				if (sender == SelectedItem || (firstTime && _forwardOnAnyImage))
					_matrixView.OnImageReceived(e);
				firstTime = false;
			}

			internal void imageView_ConnectResponseReceived(object sender, EventArgs e)
			{
				// The connect response has been received, issue a GoTo to setup playback
				VideoViewerMatrixItem viewerMatrixItem = sender as VideoViewerMatrixItem;
				// Syncs a newly connected viewer to the shared Time; unconnected senders are
				// ignored.
				if (viewerMatrixItem != null && viewerMatrixItem.IsConnected)
					viewerMatrixItem.GoTo(this.Time);
			}

			#endregion
			#region private methods
	
			string _userName = null;
			string _password = null;
			/// <summary>
			/// Default EnginePort, changed only through the EnginePort setter.
			/// </summary>
			int _port = 80;
			/// <summary>
			/// Shared playback time starts at the moment this controller is built.
			/// </summary>
			DateTime _time = DateTime.Now;
			internal System.EventHandler _onAllAtEnd;
			bool _headerVisible = true;
			bool _displayCameraName = true;
			bool _displayTimestamp = true;
			bool _displayLiveIndicator = true;

			bool firstTime = true;  // first image is always forwarded
			bool  _forwardOnAnyImage = true;
			
			#endregion
		}
		#endregion

		#region MatrixViewItemCollection
		/// <summary>
		/// List of every item the grid knows about; adding an item wires it to this grid but does
		/// not place it in a cell.
		/// </summary>
		internal class MatrixViewItemCollection : System.Collections.CollectionBase
		{
			MatrixView _matrixView;
			
			internal MatrixViewItemCollection(MatrixView matrixView)
			{
				_matrixView = matrixView;
			}

			public IMatrixViewItem Add(IMatrixViewItem viewItem)
			{
				// viewItem must implement IMatrixItemConnecter, because the result is used without
				// a null check.
				IMatrixItemConnecter matrixItemConnecter = viewItem as IMatrixItemConnecter;
				matrixItemConnecter.MatrixView = _matrixView;
				
				// This wiring lets item clicks drive selection and maximize through the grid's
				// handlers.
				if (matrixItemConnecter is Control)
				{
					(matrixItemConnecter as Control).Click += new EventHandler(_matrixView.MatrixView_Click);
					(matrixItemConnecter as Control).DoubleClick += new EventHandler(_matrixView.MatrixView_DoubleClick);
				}
				
				// Viewer items keep credentials they already have and otherwise take ImageViews'
				// current values; their image and connect events are routed to ImageViews.
				VideoViewerMatrixItem itemViewerMatrixItem = viewItem as VideoViewerMatrixItem;
				if (itemViewerMatrixItem != null)
				{
					// set credentials
					if (itemViewerMatrixItem.UserName == null)
						itemViewerMatrixItem.UserName = _matrixView.ImageViews.UserName;
					if (itemViewerMatrixItem.Password == null)
						itemViewerMatrixItem.Password = _matrixView.ImageViews.Password;

					itemViewerMatrixItem.ImageReceived += new VideoViewer.ImageReceivedEventHandler(this._matrixView.ImageViews.imageView_ImageReceived);
					itemViewerMatrixItem.ConnectResponseReceived += new EventHandler(this._matrixView.ImageViews.imageView_ConnectResponseReceived);
				}

				base.List.Add(viewItem);
				return viewItem;
			}

			/// <summary>
			/// Detaches the two handlers Add attached; removing with a freshly built delegate works
			/// because delegates with the same target and method compare equal. Each entry is cast
			/// to VideoViewerMatrixItem, so every item must be one; click handlers stay attached
			/// and the list is kept.
			/// </summary>
			public void Close()
			{
				foreach (VideoViewerMatrixItem viewItem in base.List)
				{
					viewItem.ImageReceived -= new VideoViewer.ImageReceivedEventHandler(this._matrixView.ImageViews.imageView_ImageReceived);
					viewItem.ConnectResponseReceived -= new EventHandler(this._matrixView.ImageViews.imageView_ConnectResponseReceived);
				}
			}
			
			public IMatrixViewItem this[int index] 
			{
				get {return List[index] as IMatrixViewItem;}
			}

			public bool Contains(IMatrixViewItem viewItem)
			{
				return base.List.Contains(viewItem);
			}

			/// <summary>
			/// Hides CollectionBase.Clear: disposes every disposable item, empties the list, then
			/// empties every cell, which triggers a Redraw.
			/// </summary>
			public new void Clear()
			{
				foreach(IMatrixViewItem matrixViewItem in this)
				{
					IDisposable disposableMatrixViewItem = matrixViewItem as IDisposable;
					if (disposableMatrixViewItem != null)
					{
						disposableMatrixViewItem.Dispose();
					}
				}
				
				base.Clear();
				_matrixView.VisibleItems.Clear();
			}
		}
		#endregion

		#region VisibleMatrixViewItemCollection
		/// <summary>
		/// One slot per layout cell, with the length fixed at construction from _views.Count; a
		/// null slot is an empty cell shown as a logo.
		/// </summary>
		internal class VisibleMatrixViewItemCollection : System.Collections.IList
		{
			MatrixView _matrixView;
			readonly IMatrixViewItem[] _viewViewItems;
			
			internal VisibleMatrixViewItemCollection(MatrixView matrixView)
			{
				_matrixView = matrixView;
				_viewViewItems = new IMatrixViewItem[_matrixView._views.Count];
			}

			#region IList Members

			/// <summary>
			/// Adding, inserting and copying are unsupported; cells are filled only through the
			/// indexer.
			/// </summary>
			int IList.Add(Object value)
			{
				throw new NotSupportedException();
			}

			bool IList.Contains(Object value)
			{
				return Contains(value as IMatrixViewItem);
			}

			/// <summary>
			/// Compares by reference, so Contains(null) is true whenever any cell is empty.
			/// </summary>
			public bool Contains(IMatrixViewItem viewItem)
			{
				for (int i=0; i<_viewViewItems.Length; i++)
				{
					if (_viewViewItems[i] == viewItem)
						return true;
				}
				return false;
			}

			public void Clear()
			{
				for (int i=0; i<_viewViewItems.Length; i++)
				{
					_viewViewItems[i]=null;
				}
				_matrixView.Redraw();
			}

			int IList.IndexOf(Object value)
			{
				return IndexOf(value as IMatrixViewItem);
			}

			/// <summary>
			/// IndexOf(null) returns the first empty cell, or -1 when all cells are filled.
			/// </summary>
			public int IndexOf(IMatrixViewItem viewItem)
			{
				for (int i=0; i<_viewViewItems.Length; i++)
				{
					if (_viewViewItems[i] == viewItem)
						return i;
				}
				return -1;
			}

			void IList.Insert(int index, Object value)
			{
				throw new NotSupportedException();
			}

			void IList.Remove(Object value)
			{
				Remove(value as IMatrixViewItem);
			}

			/// <summary>
			/// Clears every cell holding the item and always redraws, even when nothing matched.
			/// </summary>
			public void Remove(IMatrixViewItem viewItem)
			{
				for (int i=0; i<_viewViewItems.Length; i++)
				{
					if (_viewViewItems[i] == viewItem)
					{
						_viewViewItems[i]=null;
					}
				}
				_matrixView.Redraw();
			}

			public void RemoveAt(int index)
			{
				_viewViewItems[index]=null;
				_matrixView.Redraw();
			}

			/// <summary>
			/// Reports read-only and fixed-size; the length never changes, but cells still change
			/// through the indexer, Remove, RemoveAt and Clear.
			/// </summary>
			bool IList.IsReadOnly
			{
			get {return true;}
			}

			bool IList.IsFixedSize
			{
			get {return true;}
			}

			Object IList.this[int index] 
			{
				get	{return this[index];}
				set	{this[index] = value as IMatrixViewItem;}
			}

			public IMatrixViewItem this[int index] 
			{
				get	{return _viewViewItems[index];}
				set
				{
					_matrixView.Items.Contains(value);
					// Removing first keeps an item in at most one cell: moving one from cell 0 to
					// cell 3 leaves cell 0 empty. Each set redraws twice while refreshing is on,
					// once inside Remove and once at the end, and an out-of-range index throws
					// only after that removal.
					Remove(value);
					_viewViewItems[index] = value;

					_matrixView.ImageViews.SetHeaderSate();

					_matrixView.Redraw();
				}
			}

			#endregion
			#region ICollection Members

			void ICollection.CopyTo(Array array, int index)
			{
				throw new NotSupportedException();
			}

			public int Count
			{
				// The number of cells, filled or empty.
				get {return _viewViewItems.Length;}
			}

			Object ICollection.SyncRoot
			{
				get {return _viewViewItems.SyncRoot;}
			}
			bool ICollection.IsSynchronized
			{
			get {return _viewViewItems.IsSynchronized;}
			}
			#endregion
			#region IEnumerable Members

			public System.Collections.IEnumerator GetEnumerator()
			{
				// Enumerates the raw array, so callers see null for empty cells; the loops in this
				// file tolerate that through their as casts.
				return _viewViewItems.GetEnumerator();
			}

			#endregion
		}

		#endregion
		#endregion

	}
}
