/*
 * Shows camera still images in five matrix image panels and one preview picture box.
 * setBaseReferences stores the environment, subscribes to server-tree, video-destination,
 * image-response and item-selection events, and starts a background polling thread. Each pass,
 * that thread asks the server command thread for an image for every panel slot that needs one,
 * tagging each request with the panel number 1 to 5 and the slot index. Replies come back through
 * imageViaIPResponseHandler, which routes them by that number; number 0 goes to the preview box
 * and is what a selected camera requests. The shared shutdown flag, set by close or Dispose, ends
 * the polling loop.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Connection;

namespace VideoOS.Central.Client
{
    internal class MatrixControl : Panels.PanelControlFormBase
    {
        private System.Windows.Forms.TreeView treeView;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox;
        private Panels.MatrixStillImage matrixStillImage1;
        private Panels.MatrixStillImage matrixStillImage2;
        private Panels.MatrixStillImage matrixStillImage3;
        EnvContainer env;
        Thread thread;
        private Panels.MatrixStillImage matrixStillImage4;
        private Panels.MatrixStillImage matrixStillImage5;
        /// <summary>
        /// Written on the UI thread and read by the polling thread once per pass, so the thread may
        /// finish one more pass after the flag is set.
        /// </summary>
        bool shutdown = false;
        /// <summary>
        /// Milliseconds from DateTime's year-1 origin to 1970-01-01; adding this to a
        /// Unix-millisecond timestamp makes it comparable with DateTime ticks divided by
        /// TicksPerMillisecond.
        /// </summary>
        long epocOffset;
        /// <summary>
        /// Entries of a 5x5 colour matrix; only the diagonal is set in the constructor, so all
        /// others stay zero.
        /// </summary>
        float matrix00;
        float matrix01;
        float matrix02;
        float matrix03;
        float matrix04;
        float matrix10;
        float matrix11;
        float matrix12;
        float matrix13;
        float matrix14;
        float matrix20;
        float matrix21;
        float matrix22;
        float matrix23;
        float matrix24;
        float matrix30;
        float matrix31;
        float matrix32;
        float matrix33;
        float matrix34;
        float matrix40;
        float matrix41;
        float matrix42;
        float matrix43;
        float matrix44;
        /// <summary>
        /// Used only when drawing a stale image into the preview box.
        /// </summary>
        ImageAttributes imgAttributes;
        public delegate void DelegateFunction();

        internal MatrixControl()
        {
            System.DateTime myDateTime = new System.DateTime(1970, 1, 1);
            epocOffset = myDateTime.Ticks / TimeSpan.TicksPerMillisecond;
            matrix00 = 1;
            matrix11 = 1;
            matrix22 = 1;
            // Alpha scale 0.3 with the other diagonal entries at 1 leaves colours unchanged and
            // draws stale images at 30% opacity.
            matrix33 = .3f;
            matrix44 = 1;
            imgAttributes = new ImageAttributes();
            InitializeComponent();
            // Row i is filled from the fields matrix0i to matrix4i, so a field named matrixRC
            // lands at row C, column R; with only diagonal values set, this makes no difference.
            ColorMatrix cm = new ColorMatrix(new float[][] {
                new float[] {matrix00, matrix10,matrix20, matrix30, matrix40},
                new float[] {matrix01, matrix11,matrix21, matrix31, matrix41},
                new float[] {matrix02, matrix12,matrix22, matrix32, matrix42},
                new float[] {matrix03,matrix13,matrix23,matrix33,matrix43},
                new float[] {matrix04,matrix14,matrix24,matrix34,matrix44}
            });
            imgAttributes.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        }

        /// <summary>
        /// Must run before the control can receive images, since every handler and the polling
        /// thread use env; each call adds another set of event subscriptions and starts another
        /// thread.
        /// </summary>
        internal void setBaseReferences(EnvContainer env)
        {
            this.env = env;
            env.serverData.serverTreeChangedEvent += new ServerData.serverTreeChangedDelegate(serverTreeChangedHandler);
            env.sharedGUIdata.videoDestinationChangedEventOpen += new SharedGUIdata.videoDestinationChangedDelegate(videoDestinationChangedHandler);
            env.serverCommandThread.imageViaIPResponseEvent += new ServerCommandThread.imageViaIPResponseDelegate(imageViaIPResponseHandler);
            env.sharedGUIdata.selectItemEvent += new SharedGUIdata.selectItemDelegate(selectItemHandler);
            thread = new Thread(new ThreadStart(task));
            thread.Start();
        }

        public void serverTreeChangedHandler()
        {
            // The event may be raised off the UI thread; BeginInvoke queues the same call on the
            // UI thread and returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new DelegateFunction(serverTreeChangedHandler));
                return;
            }
            treeView.ImageList = env.sharedGUIdata.allIcons;
            // The tree's text is saved across Clear and replaced by the localized "ALL" string
            // when it is empty.
            string text = treeView.Text;
            treeView.Nodes.Clear();
            treeView.Sorted = true;
            if (text == "")
                text = EnvContainer.Instance.sharedGUIdata.stringResourceManager.GetString("ALL");
            treeView.Text = text;
        }

        /// <summary>
        /// Assigns destinations to panels 1 to 5 in enumeration order, so the third destination
        /// goes to matrixStillImage3. Destinations beyond the fifth are ignored, and when there are
        /// fewer than five, the remaining panels keep their previous destination.
        /// </summary>
        internal void videoDestinationChangedHandler()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new VoidFunctionDelegate(videoDestinationChangedHandler));
                return;
            }
            int ix = 0;
            foreach (VideoDestinationDetail vd in env.serverData.videoDestinations)
            {
                // Incremented before the switch so the first destination maps to case 1.
                ix++;

                switch (ix)
                {
                    case 1:
                        matrixStillImage1.videoDestination = vd;
                        break;
                    case 2:
                        matrixStillImage2.videoDestination = vd;
                        break;
                    case 3:
                        matrixStillImage3.videoDestination = vd;
                        break;
                    case 4:
                        matrixStillImage4.videoDestination = vd;
                        break;
                    case 5:
                        matrixStillImage5.videoDestination = vd;
                        break;
                }

            }
        }

        internal void task()
        {
            try
            {
                while (!shutdown)
                {
                    // Sleeping first means the first requests go out about one second after the
                    // thread starts.
                    Thread.Sleep(1000);
                    // refresh runs before needImage and cameraGuid are read for this panel; the 1
                    // passed to requestImage comes back as the control argument of
                    // imageViaIPResponseHandler and selects matrixStillImage1, and i comes back as
                    // ix.
                    matrixStillImage1.refresh();
                    for (int i = 0; i < matrixStillImage1.WindowCount; i++)
                    {
                        if (matrixStillImage1.needImage[i])
                            env.serverCommandThread.requestImage(matrixStillImage1.cameraGuid[i], 1, i);
                    }
                    matrixStillImage2.refresh();
                    for (int i = 0; i < matrixStillImage2.WindowCount; i++)
                    {
                        if (matrixStillImage2.needImage[i])
                            env.serverCommandThread.requestImage(matrixStillImage2.cameraGuid[i], 2, i);
                    }
                    matrixStillImage3.refresh();
                    for (int i = 0; i < matrixStillImage3.WindowCount; i++)
                    {
                        if (matrixStillImage3.needImage[i])
                            env.serverCommandThread.requestImage(matrixStillImage3.cameraGuid[i], 3, i);
                    }
                    matrixStillImage4.refresh();
                    for (int i = 0; i < matrixStillImage4.WindowCount; i++)
                    {
                        if (matrixStillImage4.needImage[i])
                            env.serverCommandThread.requestImage(matrixStillImage4.cameraGuid[i], 4, i);
                    }
                    matrixStillImage5.refresh();
                    for (int i = 0; i < matrixStillImage5.WindowCount; i++)
                    {
                        if (matrixStillImage5.needImage[i])
                            env.serverCommandThread.requestImage(matrixStillImage5.cameraGuid[i], 5, i);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop for good; the message box is shown from the polling
                // thread.
                MessageBox.Show("OpenCOntrol:" + e.Message);
            }
        }

        /// <summary>
        /// Always returns true; off the UI thread it returns true as soon as the call is queued,
        /// before the image is handled.
        /// </summary>
        internal bool imageViaIPResponseHandler(int control, int ix, string fileName, ArrayList headers)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ServerCommandThread.imageViaIPResponseDelegate(imageViaIPResponseHandler),
                    new object[] { control, ix, fileName, headers });
                return (true);
            }

            // With no headers, or no parsable "Current:" header, the image counts as fresh.
            bool oldImage = false;
            if (headers != null)
            {
                foreach (string s in headers)
                {
                    if (s.StartsWith("Current:"))
                    {
                        String s2 = s.Substring("Current:".Length).Trim();
                        try
                        {
                            // A value that fails to parse is skipped; if several "Current:"
                            // headers exist, any stale one sets the flag and nothing clears it.
                            Int64 itime = Int64.Parse(s2);
                            // The header holds Unix milliseconds. For an image taken 7000 ms ago,
                            // T + epocOffset + 5000 equals now - 2000, which is less than now, so
                            // the image is stale; for one taken 3000 ms ago the sum is now + 2000
                            // and it stays fresh.
                            if (itime + epocOffset + 5000 < DateTime.Now.ToUniversalTime().Ticks / TimeSpan.TicksPerMillisecond)
                                oldImage = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // Control values outside 0 to 5 are dropped silently.
            switch (control)
            {
                case 0:
                    showSelected(fileName, oldImage);
                    break;
                case 1:
                    matrixStillImage1.setImage(ix, fileName, oldImage);
                    break;
                case 2:
                    matrixStillImage2.setImage(ix, fileName, oldImage);
                    break;
                case 3:
                    matrixStillImage3.setImage(ix, fileName, oldImage);
                    break;
                case 4:
                    matrixStillImage4.setImage(ix, fileName, oldImage);
                    break;
                case 5:
                    matrixStillImage5.setImage(ix, fileName, oldImage);
                    break;

            }
            return (true);
        }

        /// <summary>
        /// A camera item triggers an asynchronous request whose reply arrives through
        /// imageViaIPResponseHandler as control 0; null or any other item type clears the preview.
        /// </summary>
        private void selectItemHandler(TagInfo ti)
        {
            if (ti == null)
            {
                pictureBox.Image = null;
                return;
            }
            if (ti.itemID.TypeOfID == ItemType.camera)
            {
                string guid = ti.itemID.ID;
                env.serverCommandThread.requestImage(guid, 0, 0);
                return;
            }
            pictureBox.Image = null;
        }

        /// <summary>
        /// Stretches the whole source image onto a new bitmap the size of the picture box, ignoring
        /// aspect ratio; stale images are drawn through imgAttributes at reduced opacity.
        /// </summary>
        private void showSelected(string fileName, bool oldImage)
        {
            try
            {
                // Sized to the box at the moment of drawing; a zero width or height makes the
                // Bitmap constructor throw, which ends in the catch.
                Bitmap b = new Bitmap(pictureBox.Width, pictureBox.Height);
                using (Graphics graph = Graphics.FromImage(b))
                using (System.Drawing.Image sc = System.Drawing.Image.FromFile(fileName))
                {
                    graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    if (oldImage)
                    {
                        graph.DrawImage(sc, new Rectangle(0, 0, pictureBox.Width, pictureBox.Height), 0, 0,
                             sc.Width, sc.Height, GraphicsUnit.Pixel, imgAttributes);
                    }
                    else
                    {
                        graph.DrawImage(sc, new Rectangle(0, 0, pictureBox.Width, pictureBox.Height), 0, 0,
                             sc.Width, sc.Height, GraphicsUnit.Pixel);
                    }
                }
                pictureBox.BackColor = Color.White;
                // The old image is disposed only after the new one is assigned, so the box never
                // shows a disposed image.
                System.Drawing.Image previous = pictureBox.Image;
                pictureBox.Image = b;
                if (previous != null)
                    previous.Dispose();
            }
            catch (Exception)
            {
                // Any failure, such as an unreadable file, leaves the preview empty.
                pictureBox.Image = null;
            }
        }

        internal void close()
        {
            // Only sets the flag; the thread stops after its current sleep and pass.
            shutdown = true;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Also stops polling when the control is disposed without close having been called.
            shutdown = true;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MatrixControl));
            this.treeView = new System.Windows.Forms.TreeView();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.matrixStillImage1 = new VideoOS.Central.Client.Panels.MatrixStillImage();
            this.matrixStillImage2 = new VideoOS.Central.Client.Panels.MatrixStillImage();
            this.matrixStillImage3 = new VideoOS.Central.Client.Panels.MatrixStillImage();
            this.matrixStillImage4 = new VideoOS.Central.Client.Panels.MatrixStillImage();
            this.matrixStillImage5 = new VideoOS.Central.Client.Panels.MatrixStillImage();
            this._contentsPanelInFrame.SuspendLayout();
            this._contentsPanelInFrame.Controls.Add(this.matrixStillImage5);
            this._contentsPanelInFrame.Controls.Add(this.matrixStillImage4);
            this._contentsPanelInFrame.Controls.Add(this.matrixStillImage3);
            this._contentsPanelInFrame.Controls.Add(this.matrixStillImage2);
            this._contentsPanelInFrame.Controls.Add(this.matrixStillImage1);
            this._contentsPanelInFrame.Controls.Add(this.pictureBox);
            this._contentsPanelInFrame.Controls.Add(this.treeView);
            this._contentsPanelInFrame.Size = ((System.Drawing.Size)(resources.GetObject("_contentsPanelInFrame.Size")));
            this._contentsPanelInFrame.Name = "_contentsPanelInFrame";
            // 
            // treeView
            // 
            this.treeView.AccessibleDescription = ((string)(resources.GetObject("treeView.AccessibleDescription")));
            this.treeView.AccessibleName = ((string)(resources.GetObject("treeView.AccessibleName")));
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeView.Anchor")));
            this.treeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeView.BackgroundImage")));
            this.treeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeView.Dock")));
            this.treeView.Enabled = ((bool)(resources.GetObject("treeView.Enabled")));
            this.treeView.Font = ((System.Drawing.Font)(resources.GetObject("treeView.Font")));
            this.treeView.ImageIndex = ((int)(resources.GetObject("treeView.ImageIndex")));
            this.treeView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeView.ImeMode")));
            this.treeView.Indent = ((int)(resources.GetObject("treeView.Indent")));
            this.treeView.ItemHeight = ((int)(resources.GetObject("treeView.ItemHeight")));
            this.treeView.Location = ((System.Drawing.Point)(resources.GetObject("treeView.Location")));
            this.treeView.Name = "treeView";
            this.treeView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeView.RightToLeft")));
            this.treeView.SelectedImageIndex = ((int)(resources.GetObject("treeView.SelectedImageIndex")));
            this.treeView.Size = ((System.Drawing.Size)(resources.GetObject("treeView.Size")));
            this.treeView.TabIndex = ((int)(resources.GetObject("treeView.TabIndex")));
            this.treeView.Text = resources.GetString("treeView.Text");
            this.treeView.Visible = ((bool)(resources.GetObject("treeView.Visible")));
            // 
            // pictureBox
            // 
            this.pictureBox.AccessibleDescription = ((string)(resources.GetObject("pictureBox.AccessibleDescription")));
            this.pictureBox.AccessibleName = ((string)(resources.GetObject("pictureBox.AccessibleName")));
            this.pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox.Anchor")));
            this.pictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox.BackgroundImage")));
            this.pictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox.Dock")));
            this.pictureBox.Enabled = ((bool)(resources.GetObject("pictureBox.Enabled")));
            this.pictureBox.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox.Font")));
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox.ImeMode")));
            this.pictureBox.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox.Location")));
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox.RightToLeft")));
            this.pictureBox.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox.Size")));
            this.pictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox.SizeMode")));
            this.pictureBox.TabIndex = ((int)(resources.GetObject("pictureBox.TabIndex")));
            this.pictureBox.TabStop = false;
            this.pictureBox.Text = resources.GetString("pictureBox.Text");
            this.pictureBox.Visible = ((bool)(resources.GetObject("pictureBox.Visible")));
            // 
            // matrixStillImage1
            // 
            this.matrixStillImage1.AccessibleDescription = ((string)(resources.GetObject("matrixStillImage1.AccessibleDescription")));
            this.matrixStillImage1.AccessibleName = ((string)(resources.GetObject("matrixStillImage1.AccessibleName")));
            this.matrixStillImage1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matrixStillImage1.Anchor")));
            this.matrixStillImage1.AutoScroll = ((bool)(resources.GetObject("matrixStillImage1.AutoScroll")));
            this.matrixStillImage1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matrixStillImage1.AutoScrollMargin")));
            this.matrixStillImage1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matrixStillImage1.AutoScrollMinSize")));
            this.matrixStillImage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixStillImage1.BackgroundImage")));
            this.matrixStillImage1.Caption = resources.GetString("matrixStillImage1.Caption");
            this.matrixStillImage1.Collapsed = false;
            this.matrixStillImage1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matrixStillImage1.Dock")));
            this.matrixStillImage1.Enabled = ((bool)(resources.GetObject("matrixStillImage1.Enabled")));
            this.matrixStillImage1.EnableExpandCollapseEffect = true;
            this.matrixStillImage1.ExpandCollapseEffectSpeed = 5;
            this.matrixStillImage1.Font = ((System.Drawing.Font)(resources.GetObject("matrixStillImage1.Font")));
            this.matrixStillImage1.HideExpandCollapseButton = false;
            this.matrixStillImage1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matrixStillImage1.ImeMode")));
            this.matrixStillImage1.Location = ((System.Drawing.Point)(resources.GetObject("matrixStillImage1.Location")));
            this.matrixStillImage1.Name = "matrixStillImage1";
            this.matrixStillImage1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matrixStillImage1.RightToLeft")));
            this.matrixStillImage1.Size = ((System.Drawing.Size)(resources.GetObject("matrixStillImage1.Size")));
            this.matrixStillImage1.TabIndex = ((int)(resources.GetObject("matrixStillImage1.TabIndex")));
            this.matrixStillImage1.Visible = ((bool)(resources.GetObject("matrixStillImage1.Visible")));
            // 
            // matrixStillImage2
            // 
            this.matrixStillImage2.AccessibleDescription = ((string)(resources.GetObject("matrixStillImage2.AccessibleDescription")));
            this.matrixStillImage2.AccessibleName = ((string)(resources.GetObject("matrixStillImage2.AccessibleName")));
            this.matrixStillImage2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matrixStillImage2.Anchor")));
            this.matrixStillImage2.AutoScroll = ((bool)(resources.GetObject("matrixStillImage2.AutoScroll")));
            this.matrixStillImage2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matrixStillImage2.AutoScrollMargin")));
            this.matrixStillImage2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matrixStillImage2.AutoScrollMinSize")));
            this.matrixStillImage2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixStillImage2.BackgroundImage")));
            this.matrixStillImage2.Caption = resources.GetString("matrixStillImage2.Caption");
            this.matrixStillImage2.Collapsed = false;
            this.matrixStillImage2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matrixStillImage2.Dock")));
            this.matrixStillImage2.Enabled = ((bool)(resources.GetObject("matrixStillImage2.Enabled")));
            this.matrixStillImage2.EnableExpandCollapseEffect = true;
            this.matrixStillImage2.ExpandCollapseEffectSpeed = 5;
            this.matrixStillImage2.Font = ((System.Drawing.Font)(resources.GetObject("matrixStillImage2.Font")));
            this.matrixStillImage2.HideExpandCollapseButton = false;
            this.matrixStillImage2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matrixStillImage2.ImeMode")));
            this.matrixStillImage2.Location = ((System.Drawing.Point)(resources.GetObject("matrixStillImage2.Location")));
            this.matrixStillImage2.Name = "matrixStillImage2";
            this.matrixStillImage2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matrixStillImage2.RightToLeft")));
            this.matrixStillImage2.Size = ((System.Drawing.Size)(resources.GetObject("matrixStillImage2.Size")));
            this.matrixStillImage2.TabIndex = ((int)(resources.GetObject("matrixStillImage2.TabIndex")));
            this.matrixStillImage2.Visible = ((bool)(resources.GetObject("matrixStillImage2.Visible")));
            // 
            // matrixStillImage3
            // 
            this.matrixStillImage3.AccessibleDescription = ((string)(resources.GetObject("matrixStillImage3.AccessibleDescription")));
            this.matrixStillImage3.AccessibleName = ((string)(resources.GetObject("matrixStillImage3.AccessibleName")));
            this.matrixStillImage3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matrixStillImage3.Anchor")));
            this.matrixStillImage3.AutoScroll = ((bool)(resources.GetObject("matrixStillImage3.AutoScroll")));
            this.matrixStillImage3.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matrixStillImage3.AutoScrollMargin")));
            this.matrixStillImage3.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matrixStillImage3.AutoScrollMinSize")));
            this.matrixStillImage3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixStillImage3.BackgroundImage")));
            this.matrixStillImage3.Caption = resources.GetString("matrixStillImage3.Caption");
            this.matrixStillImage3.Collapsed = false;
            this.matrixStillImage3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matrixStillImage3.Dock")));
            this.matrixStillImage3.Enabled = ((bool)(resources.GetObject("matrixStillImage3.Enabled")));
            this.matrixStillImage3.EnableExpandCollapseEffect = true;
            this.matrixStillImage3.ExpandCollapseEffectSpeed = 5;
            this.matrixStillImage3.Font = ((System.Drawing.Font)(resources.GetObject("matrixStillImage3.Font")));
            this.matrixStillImage3.HideExpandCollapseButton = false;
            this.matrixStillImage3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matrixStillImage3.ImeMode")));
            this.matrixStillImage3.Location = ((System.Drawing.Point)(resources.GetObject("matrixStillImage3.Location")));
            this.matrixStillImage3.Name = "matrixStillImage3";
            this.matrixStillImage3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matrixStillImage3.RightToLeft")));
            this.matrixStillImage3.Size = ((System.Drawing.Size)(resources.GetObject("matrixStillImage3.Size")));
            this.matrixStillImage3.TabIndex = ((int)(resources.GetObject("matrixStillImage3.TabIndex")));
            this.matrixStillImage3.Visible = ((bool)(resources.GetObject("matrixStillImage3.Visible")));
            // 
            // matrixStillImage4
            // 
            this.matrixStillImage4.AccessibleDescription = ((string)(resources.GetObject("matrixStillImage4.AccessibleDescription")));
            this.matrixStillImage4.AccessibleName = ((string)(resources.GetObject("matrixStillImage4.AccessibleName")));
            this.matrixStillImage4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matrixStillImage4.Anchor")));
            this.matrixStillImage4.AutoScroll = ((bool)(resources.GetObject("matrixStillImage4.AutoScroll")));
            this.matrixStillImage4.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matrixStillImage4.AutoScrollMargin")));
            this.matrixStillImage4.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matrixStillImage4.AutoScrollMinSize")));
            this.matrixStillImage4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixStillImage4.BackgroundImage")));
            this.matrixStillImage4.Caption = resources.GetString("matrixStillImage4.Caption");
            this.matrixStillImage4.Collapsed = false;
            this.matrixStillImage4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matrixStillImage4.Dock")));
            this.matrixStillImage4.Enabled = ((bool)(resources.GetObject("matrixStillImage4.Enabled")));
            this.matrixStillImage4.EnableExpandCollapseEffect = true;
            this.matrixStillImage4.ExpandCollapseEffectSpeed = 5;
            this.matrixStillImage4.Font = ((System.Drawing.Font)(resources.GetObject("matrixStillImage4.Font")));
            this.matrixStillImage4.HideExpandCollapseButton = false;
            this.matrixStillImage4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matrixStillImage4.ImeMode")));
            this.matrixStillImage4.Location = ((System.Drawing.Point)(resources.GetObject("matrixStillImage4.Location")));
            this.matrixStillImage4.Name = "matrixStillImage4";
            this.matrixStillImage4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matrixStillImage4.RightToLeft")));
            this.matrixStillImage4.Size = ((System.Drawing.Size)(resources.GetObject("matrixStillImage4.Size")));
            this.matrixStillImage4.TabIndex = ((int)(resources.GetObject("matrixStillImage4.TabIndex")));
            this.matrixStillImage4.Visible = ((bool)(resources.GetObject("matrixStillImage4.Visible")));
            // 
            // matrixStillImage5
            // 
            this.matrixStillImage5.AccessibleDescription = ((string)(resources.GetObject("matrixStillImage5.AccessibleDescription")));
            this.matrixStillImage5.AccessibleName = ((string)(resources.GetObject("matrixStillImage5.AccessibleName")));
            this.matrixStillImage5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matrixStillImage5.Anchor")));
            this.matrixStillImage5.AutoScroll = ((bool)(resources.GetObject("matrixStillImage5.AutoScroll")));
            this.matrixStillImage5.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matrixStillImage5.AutoScrollMargin")));
            this.matrixStillImage5.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matrixStillImage5.AutoScrollMinSize")));
            this.matrixStillImage5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixStillImage5.BackgroundImage")));
            this.matrixStillImage5.Caption = resources.GetString("matrixStillImage5.Caption");
            this.matrixStillImage5.Collapsed = false;
            this.matrixStillImage5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matrixStillImage5.Dock")));
            this.matrixStillImage5.Enabled = ((bool)(resources.GetObject("matrixStillImage5.Enabled")));
            this.matrixStillImage5.EnableExpandCollapseEffect = true;
            this.matrixStillImage5.ExpandCollapseEffectSpeed = 5;
            this.matrixStillImage5.Font = ((System.Drawing.Font)(resources.GetObject("matrixStillImage5.Font")));
            this.matrixStillImage5.HideExpandCollapseButton = false;
            this.matrixStillImage5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matrixStillImage5.ImeMode")));
            this.matrixStillImage5.Location = ((System.Drawing.Point)(resources.GetObject("matrixStillImage5.Location")));
            this.matrixStillImage5.Name = "matrixStillImage5";
            this.matrixStillImage5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matrixStillImage5.RightToLeft")));
            this.matrixStillImage5.Size = ((System.Drawing.Size)(resources.GetObject("matrixStillImage5.Size")));
            this.matrixStillImage5.TabIndex = ((int)(resources.GetObject("matrixStillImage5.TabIndex")));
            this.matrixStillImage5.Visible = ((bool)(resources.GetObject("matrixStillImage5.Visible")));
            // 
            // MatrixControl
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Caption = resources.GetString("$this.Caption");
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MatrixControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this._contentsPanelInFrame.ResumeLayout(false);

        }
        #endregion

    }
}
