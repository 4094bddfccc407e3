/*
 * Draws the motion areas of a smart search result as green outlined rectangles over a thumbnail.
 * Setting the Rectangles dependency property fires the change callback, which passes the new value
 * to AddRectangles. That method clears every existing child, scales each area from the result's
 * resolution to the thumbnail size, and adds one rectangle per area.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Common;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers.ThumbImage
{
    public partial class SmartSearchRectangleCanvas
    {
        /// <summary>
        /// A new value that is null, or is not a SmartSearchRectangle, reaches AddRectangles as
        /// null, which leaves the canvas empty.
        /// </summary>
        private static void RectanglesChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            SmartSearchRectangleCanvas canvas = dependencyObject as SmartSearchRectangleCanvas;
            if (canvas != null)
            {
                SmartSearchRectangle input = dependencyPropertyChangedEventArgs.NewValue as SmartSearchRectangle;
                canvas.AddRectangles(input);
            }
        }

        /// <summary>
        /// The property defaults to null and calls RectanglesChangedCallback on each value change;
        /// that callback is what redraws the canvas.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Default dependencyproperty implementation.")]
        public static DependencyProperty RectanglesProperty =
            DependencyProperty.Register("Rectangles", typeof(SmartSearchRectangle), typeof(SmartSearchRectangleCanvas),
                                        new PropertyMetadata(null, RectanglesChangedCallback));

        public SmartSearchRectangle Rectangles
        {
            get { return (SmartSearchRectangle)GetValue(RectanglesProperty); }
            set { SetValue(RectanglesProperty, value); }
        }

        public SmartSearchRectangleCanvas()
        {
            InitializeComponent();
        }

        private void AddRectangles(SmartSearchRectangle input)
        {
            Children.Clear();
            // A missing link anywhere from input to the area list, or an empty thumbnail size
            // below, leaves the canvas with no children.
            if (input != null && input.Result != null && input.Result.MotionAreas != null && input.Result.MotionAreas.Areas != null)
            {
                if (!input.ThumbImageSize.IsEmpty)
                {
                    List<Rectangle> rectangles = new List<Rectangle>();
                    List<Point> points = new List<Point>();
                    List<Size> sizes = new List<Size>();

                    foreach (VideoOS.Shared.ServerAPI.Interface.IMotionAreaInfo motionAreaInfo in input.Result.MotionAreas.Areas)
                    {
                        points.Add(new Point(motionAreaInfo.X, motionAreaInfo.Y));
                        sizes.Add(new Size(motionAreaInfo.Width, motionAreaInfo.Height));
                    }

                    // These are the scale factors from source resolution to thumbnail. For a
                    // 160x90 thumbnail over a 1920x1080 result, both are 1/12, so an area at (960,
                    // 540) sized 240x120 is drawn at left 80, top 45, 20 wide and 10 high.
                    Double heightRatio = input.ThumbImageSize.Height / input.Result.MotionAreas.Resolution.Height;
                    Double widthRatio = input.ThumbImageSize.Width / input.Result.MotionAreas.Resolution.Width;

                    if (points.Count == sizes.Count)
                    {
                        for (int i = 0; i < points.Count; i++)
                        {
                            Rectangle r = new Rectangle();
                            r.StrokeThickness = 2;
                            r.Stroke = Brushes.Green;
                            Double height = sizes[i].Height*heightRatio;
                            Double width = sizes[i].Width*widthRatio;
                            Double x = points[i].X*widthRatio;
                            Double y = points[i].Y*heightRatio;
                            
                            SetLeft(r, x);
                            SetTop(r, y);
                            r.Height = height;
                            r.Width = width;
                            rectangles.Add(r);
                        }
                    }

                    // All rectangles are built first and then added to Children in area order, so
                    // later areas draw above earlier ones.
                    foreach (Rectangle r in rectangles)
                    {
                        Children.Add(r);
                    }
                }
            }
        }
    }
}
