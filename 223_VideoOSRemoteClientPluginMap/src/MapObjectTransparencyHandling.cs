namespace VideoOS.RemoteClient.Plugin.Map
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Security;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Markup;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Telemetry;

    /// <summary>
    /// Contains a set of static helpers to calculate a ControlTemplate that fit in to a clicablearea that only showes the actual picture when clicked. This will make it possible to have the map partially transparent
    /// so both cameras an instuctions can be available at the same time on the map. This is part of the Pushpin hitwindow calculation.
    /// </summary>
    internal class MapObjectTransparencyHandling
    {
        #region Private Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapObjectTransparencyHandling"/> class.
        /// Hide the default constructor so that is not possible to create instances of this class.
        /// </summary>
        private MapObjectTransparencyHandling()
        {
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The transpancy threshhold determines how transparent the pushpinclickarea will be. Pixels with an alpha value above the threshhold count as if the pixel is fully visible.
        /// </summary>
        private static int transpancyThreshhold;

        #endregion

        #region Internal Methods

        /// <summary>
        /// This functions handles calculating and creating a ControlTemplate that can be used as PushpinExtenderTemplates clickable area on the mapobject. This will make it
        /// possible only to click on the visible part of a mapobject and not the rest of the clickselection window. This is done via using a moore neighbour tracer algorithm.
        /// </summary>
        /// <param name="bitmap">
        /// The bitmap that the controltemplate will be based on.
        /// </param>
        /// <returns>
        /// Returns a valid ControlTemplate, if possible.
        /// </returns>
        internal static ControlTemplate CreateControlTemplateToMatchImage(BitmapSource bitmap)
        {
            // Collects the outline vertices in tracing order. The first entry is the seed pixel
            // found by the column scan, and every later entry is a coloured neighbour reached by
            // the clockwise walk. If nothing is found, the list stays empty and the method returns
            // null.
            List<Point> outerBoundaryPoints = new List<Point>();
            if (bitmap != null)
            {
                // Assumes rows are tightly packed with whole bytes per pixel. For example, a 32
                // bpp image 40 pixels wide gives a stride of 40 * 4 = 160 bytes, so the buffer for
                // a 30 pixel high image holds 30 * 160 = 4800 bytes.
                if (bitmap.Format != System.Windows.Media.PixelFormats.Bgra32 && bitmap.Format != System.Windows.Media.PixelFormats.Pbgra32)
                {
                    bitmap = new FormatConvertedBitmap(bitmap, System.Windows.Media.PixelFormats.Bgra32, null, 0);
                }

                int stride = bitmap.PixelWidth * (bitmap.Format.BitsPerPixel / 8);
                byte[] pixels = new byte[bitmap.PixelHeight * stride];
                bitmap.CopyPixels(pixels, stride, 0);
                if (pixels != null && pixels.Length != 0)
                {
                    // The result is indexed [x, y], so GetLength(0) is the width side and
                    // GetLength(1) is the height side. The scan below depends on that order.
                    byte[,] pixelArray = SplitByteArrayIntoTwo(pixels, bitmap.PixelWidth, stride);
                    if (pixelArray != null)
                    {
                        bool foundFirstPoint = false;
                        MoorePoint comingCloserFrom = default(MoorePoint);
                        MoorePoint firstPoint = default(MoorePoint);
                        // Scans columns left to right and, inside each column, from the largest y
                        // down to 0. The first pixel with a non-zero alpha becomes the start of
                        // the outline. This test uses "> 0", not the threshold.
                        for (int x = 0; x < pixelArray.GetLength(0); x++)
                        {
                            for (int y = pixelArray.GetLength(1) - 1; y >= 0; y--)
                            {
                                if (pixelArray[x, y] > 0)
                                {
                                    // This compares y against GetLength(1), the y dimension, so
                                    // a seed on the last row works on any image shape.
                                    if (y == pixelArray.GetLength(1) - 1)
                                    {
                                        if (x != 0)
                                        {
                                            // Current point is at the top of the board, but not whole top
                                            // the point must be present within the Moorearea.
                                            comingCloserFrom = new MoorePoint(false, x - 1, y);
                                        }
                                        else
                                        {
                                            // Was not able to define comming from because the current point is at the top left corner of the image.
                                            comingCloserFrom = new MoorePoint(false, -2, -2);
                                        }
                                    }
                                    else
                                    {
                                        // Standardly when location is within the picture. If a point is present just outside the picture then it will not matter since
                                        // it is necessary to test the value for nulls etc anyways.
                                        comingCloserFrom = new MoorePoint(false, x, y + 1);
                                    }

                                    // The break only leaves the inner y loop. The foundFirstPoint
                                    // check below is what ends the outer x loop.
                                    if (comingCloserFrom.Location.X != -2)
                                    {
                                        if (comingCloserFrom.Location.Y != -2)
                                        {
                                            Point singlePoint = new Point(x, y);
                                            outerBoundaryPoints.Add(singlePoint);
                                            foundFirstPoint = true;
                                            firstPoint = new MoorePoint(true, x, y);
                                            break;
                                        }
                                    }
                                }
                            }

                            if (foundFirstPoint)
                            {
                                break;
                            }
                        }

                        // Start searching the outerboundary.
                        if (outerBoundaryPoints.Count > 0)
                        {
                            MoorePoint firstMooreBoardInspectionPoint = new MoorePoint(true, outerBoundaryPoints[0].X, outerBoundaryPoints[0].Y);
                            MoorePoint[,] mooreNeighborhood = FindMooreNeighborhood(firstMooreBoardInspectionPoint, pixelArray);
                            // The walk starts from the neighbour the seed was approached from.
                            // After that, every step rotates clockwise from the previous "coming
                            // from" position.
                            MoorePoint commingFrom = comingCloserFrom;
                            MoorePoint currentPoint = FindNextClockwisePoint(mooreNeighborhood, ref commingFrom);
                            bool hasColouredNeighbour = false;
                            for (int nx = 0; nx < 3; nx++)
                            {
                                for (int ny = 0; ny < 3; ny++)
                                {
                                    if ((nx != 1 || ny != 1) && mooreNeighborhood[nx, ny].IsColoredPoint)
                                    {
                                        hasColouredNeighbour = true;
                                    }
                                }
                            }

                            // The walk ends when it returns to the seed location, and is skipped
                            // when the seed has no coloured neighbour.
                            while (hasColouredNeighbour && !firstPoint.Location.Equals(currentPoint.Location))
                            {
                                // Only coloured points with real coordinates (not -1) are added to
                                // the outline. Uncoloured results just become the new "coming
                                // from" position, so the search keeps rotating around the same
                                // neighbourhood.
                                if (currentPoint.IsColoredPoint)
                                {
                                    if (currentPoint.Location.X != -1)
                                    {
                                        if (currentPoint.Location.Y != -1)
                                        {
                                            outerBoundaryPoints.Add(currentPoint.Location);

                                            // New boardinspection matrix
                                            mooreNeighborhood = FindMooreNeighborhood(currentPoint, pixelArray);

                                            // A "coming from" value of -2 means
                                            // FindNextClockwisePoint had to jump around an
                                            // off-image cell. In that case there is no valid
                                            // back-step, so the centre is nudged along the image
                                            // border instead.
                                            if (commingFrom.Location.X == -2)
                                            {
                                                // If comming from was not possible to identify then move the currentBoardsInspection 1 row and or column closer to the
                                                // image while still keeping it inside the board so it is possible to take a new Moorearea. If for instance the point is
                                                // located diagonal corner at the Top left corner it might not matter even though comming from is set wrongly, since the
                                                // neighbourfinder will start at the left if comming from is at the top.
                                                currentPoint = UpdatePointBecauseBorderReached(currentPoint, pixelArray);
                                                continue;
                                            }
                                            else
                                            {
                                                // Set comming from of next move.
                                                currentPoint = commingFrom;
                                            }

                                            // After a coloured point is accepted, the next search
                                            // starts from the cell that was just left. That cell
                                            // sits in the new neighbourhood built around
                                            // currentPoint.
                                            continue;
                                        }
                                    }
                                }

                                // Save point just searched for comming closer to next point
                                commingFrom = currentPoint;
                                // The ref argument lets FindNextClockwisePoint overwrite
                                // commingFrom with -2 when it had to jump over cells outside the
                                // image.
                                currentPoint = FindNextClockwisePoint(mooreNeighborhood, ref commingFrom);
                            }
                        }
                    }
                }
            }

            // For easy readability of the path that should be fed in to the new ControlTemplate.
            StringBuilder sb = null;
            // Dividing pixel coordinates by the scaling factor converts them into the units of the
            // template path. For example, with a factor of 2, pixel (40,10) becomes "20,5".
            double scalingFactor = Constants.ScalingFactor;
            string xloc = string.Empty;
            string yloc = string.Empty;
            if (outerBoundaryPoints.Count > 0)
            {
                sb = new StringBuilder();
                // A fixed culture guarantees '.' as the decimal separator, which the XAML path
                // syntax requires. A comma decimal separator would collide with the "x,y"
                // separator.
                CultureInfo cultureInfoObject = new CultureInfo("en-US", false);
                foreach (Point singlePoint in outerBoundaryPoints)
                {
                    xloc = (singlePoint.X / scalingFactor).ToString(cultureInfoObject);
                    yloc = (singlePoint.Y / scalingFactor).ToString(cultureInfoObject);
                    sb.Append(xloc + "," + yloc + " L ");
                }

                // Removes the last two characters, leaving "x,y L" followed by the trailing space.
                // For example, "1,2 L 3,4 L " becomes "1,2 L 3,4 L".
                sb.Remove(sb.Length - 2, 2); // This removes the ' L ' added after the last vertex
            }

            if (sb != null)
            {
                try
                {
                    // The template constant holds a {0} placeholder that receives the path text.
                    // Any other braces in it would cause the FormatException that is caught below.
                    string transparencyTemplate = string.Format(CultureInfo.InvariantCulture, Constants.ControlTemplateWithPath, sb.ToString());
                    ControlTemplate ct = XamlReader.Parse(transparencyTemplate) as ControlTemplate;
                    if (ct != null)
                    {
                        return ct;
                    }
                }
                catch (FormatException fe)
                {
                    // Failures are only logged, and the method falls through to return null. The
                    // caller must therefore handle a missing template.
                    ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                    LoggerExtensions.LogError(
                        MapControlLog,
                        fe,
                        "MAP: The correct clickarea for an object could not be generated. The template used was: {ControlTemplateWithPath}. The path was: {PathDescription}",
                        Constants.ControlTemplateWithPath,
                        sb);
                }
                catch (XamlParseException xpe)
                {
                    ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                    LoggerExtensions.LogError(
                        MapControlLog,
                        xpe,
                        "MAP: The correct clickarea for an object could not be generated. The template used was: {ControlTemplateWithPath}. The path was: {PathDescription}",
                        Constants.ControlTemplateWithPath,
                        sb);
                }
            }

            // Reached when the image is null or has no visible pixels, or when the template could
            // not be built or parsed.
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the next clockwise point, it does so by moving clockwise around the precalculated mooreneighborhood.
        /// </summary>
        /// <param name="mooreNeighborhood">
        /// The array of points that can be identified as Moore's Neighborhood.
        /// </param>
        /// <param name="commingFrom">
        /// Information about what point the algorithms comes from. This can be used to move around the mooreneighborhood instead of testing all possible location.
        /// </param>
        /// <returns>
        /// The new coordinates or an uncoloured point if it was not possible to identify a valid next point.
        /// </returns>
        private static MoorePoint FindNextClockwisePoint(MoorePoint[,] mooreNeighborhood, ref MoorePoint commingFrom)
        {
            // If the "coming from" location is not in the 3x3 block, these stay at -1.
            // PerformClockwiseMovement then returns an uncoloured (-1,-1) point.
            int moveOriginalXLoc = -1;
            int moveOriginalYLoc = -1;
            if (mooreNeighborhood != null)
            {
                // If possible find comming from point and use that as the point to start searching from, if it is not possible to locate comming from then simply start at the uppper left corner and move clockwize.
                if (mooreNeighborhood.GetLength(0) == 3 && mooreNeighborhood.GetLength(1) == 3)
                {
                    // When several cells share the same location, the last match wins. This
                    // matters for the -2 placeholders, which all compare equal.
                    for (int x = 0; x < mooreNeighborhood.GetLength(0); x++)
                    {
                        for (int y = 0; y < mooreNeighborhood.GetLength(1); y++)
                        {
                            if (mooreNeighborhood[x, y].Location.Equals(commingFrom.Location))
                            {
                                moveOriginalXLoc = x;
                                moveOriginalYLoc = y;
                            }
                        }
                    }

                    // Keeps a copy of the starting cell. PerformClockwiseMovement changes the ref
                    // coordinates only when it had to skip an off-image cell, and that change is
                    // detected on the next line.
                    int orgX = moveOriginalXLoc;
                    int orgY = moveOriginalYLoc;
                    MoorePoint returningPointObject = PerformClockwiseMovement(mooreNeighborhood, ref moveOriginalXLoc, ref moveOriginalYLoc);

                    // If the X and Y coordinates are altered the point was not found to be within the array and it should be marked as being outside the array, so the algorithm will not break.
                    if (orgX != moveOriginalXLoc || orgY != moveOriginalYLoc)
                    {
                        // Tells the caller that the back-step is unknown, so it moves along the
                        // image border instead of reusing this position.
                        commingFrom.Location = new System.Windows.Point(-2, -2);
                    }

                    return returningPointObject;
                }
            }

            // Returned only when the neighbourhood is null or not 3x3. The point is uncoloured,
            // and its location is (-1,-1).
            return new MoorePoint(false, moveOriginalXLoc, moveOriginalYLoc);
        }

        /// <summary>
        /// This method performs the actual clockwise moves around the mooreborder.
        /// </summary>
        /// <param name="mooreNeighborhood">
        /// The array points that can be identified as Moore's Neighborhood.
        /// </param>
        /// <param name="originalXLoc">
        /// Denotes the x coordinate within mooreNeighborhood that the algorithm comes from. 
        /// </param>
        /// <param name="originalYLoc">
        /// Denotes the y coordinate within mooreNeighborhood that the algorithm comes from. 
        /// </param>
        /// <returns>
        /// The next clockwise point in the Moore's Neighborhood.
        /// </returns>
        private static MoorePoint PerformClockwiseMovement(MoorePoint[,] mooreNeighborhood, ref int originalXLoc, ref int originalYLoc)
        {
            // Moves one cell clockwise around the ring of the 3x3 block, with [0,0] at the top
            // left and y growing downwards. When the target cell lies outside the image (-2), it
            // jumps to the opposite side and writes the new cell back through the ref parameters.
            int xLocTemp = originalXLoc;
            int yLocTemp = originalYLoc;
            if (xLocTemp >= 0 && yLocTemp >= 0)
            {
                // If the algorithm comes from the upper left corner of the board.
                if (xLocTemp == 0 && yLocTemp == 0)
                {
                    xLocTemp++;
                    return mooreNeighborhood[xLocTemp, yLocTemp];
                }
                else if (xLocTemp == 0 && yLocTemp == 1)
                {
                    // If the algorithm comes from the leftmost border of the board.
                    yLocTemp--;
                    // The cell above is outside the image, so the search jumps to the right edge
                    // cell [2,1]. If that cell is outside too, it falls back to the bottom-middle
                    // cell [1,2].
                    if (mooreNeighborhood[xLocTemp, yLocTemp].Location.X == -2 || mooreNeighborhood[xLocTemp, yLocTemp].Location.Y == -2)
                    {
                        originalXLoc = xLocTemp + 2;
                        originalYLoc = yLocTemp + 1;
                        if (mooreNeighborhood[originalXLoc, originalYLoc].Location.X == -2 || mooreNeighborhood[originalXLoc, originalYLoc].Location.Y == -2)
                        {
                            originalXLoc = 1;
                            originalYLoc = 2;
                        }

                        return mooreNeighborhood[originalXLoc, originalYLoc];
                    }
                    else
                    {
                        return mooreNeighborhood[xLocTemp, yLocTemp];
                    }
                }
                else if (xLocTemp == 0 && yLocTemp == 2)
                {
                    // If the algorithm comes from lower leftmost corner of the board.
                    yLocTemp--;
                    return mooreNeighborhood[xLocTemp, yLocTemp];
                }
                else if (xLocTemp == 1 && yLocTemp == 0)
                {
                    // If the algorithm comes from the upper mid border of the board.
                    xLocTemp++;
                    // The cell to the right is outside the image, so the search jumps to the
                    // bottom-middle cell [1,2]. If that cell is outside too, it falls back to the
                    // left edge cell [0,1].
                    if (mooreNeighborhood[xLocTemp, yLocTemp].Location.X == -2 || mooreNeighborhood[xLocTemp, yLocTemp].Location.Y == -2)
                    {
                        originalXLoc = xLocTemp - 1;
                        originalYLoc = yLocTemp + 2;
                        if (mooreNeighborhood[originalXLoc, originalYLoc].Location.X == -2 || mooreNeighborhood[originalXLoc, originalYLoc].Location.Y == -2)
                        {
                            originalXLoc = 0;
                            originalYLoc = 1;
                        }

                        return mooreNeighborhood[originalXLoc, originalYLoc];
                    }
                    else
                    {
                        return mooreNeighborhood[xLocTemp, yLocTemp];
                    }
                }
                else if (xLocTemp == 1 && yLocTemp == 1)
                {
                    // If the algorithm comes from the middle of the board.
                    return new MoorePoint(false, -1, -1);
                }
                else if (xLocTemp == 1 && yLocTemp == 2)
                {
                    // If the algorithm comes from the lower mid border of the board.
                    xLocTemp--;
                    // The cell to the left is outside the image, so the search jumps to the
                    // top-middle cell [1,0]. If that cell is outside too, it falls back to the
                    // centre, and the centre yields no successor.
                    if (mooreNeighborhood[xLocTemp, yLocTemp].Location.X == -2 || mooreNeighborhood[xLocTemp, yLocTemp].Location.Y == -2)
                    {
                        originalXLoc = xLocTemp + 1;
                        originalYLoc = yLocTemp - 2;
                        if (mooreNeighborhood[originalXLoc, originalYLoc].Location.X == -2 || mooreNeighborhood[originalXLoc, originalYLoc].Location.Y == -2)
                        {
                            originalXLoc = 1;
                            originalYLoc = 1;
                        }

                        return mooreNeighborhood[originalXLoc, originalYLoc];
                    }
                    else
                    {
                        return mooreNeighborhood[xLocTemp, yLocTemp];
                    }
                }
                else if (xLocTemp == 2 && yLocTemp == 0)
                {
                    // If the algorithm comes from the upper border of the board.
                    yLocTemp++;
                    return mooreNeighborhood[xLocTemp, yLocTemp];
                }
                else if (xLocTemp == 2 && yLocTemp == 1)
                {
                    // If the algorithm comes from the right border of the image.
                    yLocTemp++;
                    // The cell below is outside the image, so the search jumps to the left edge
                    // cell [0,1]. If that cell is outside too, it falls back to the top-middle
                    // cell [1,0].
                    if (mooreNeighborhood[xLocTemp, yLocTemp].Location.X == -2 || mooreNeighborhood[xLocTemp, yLocTemp].Location.Y == -2)
                    {
                        originalXLoc = xLocTemp - 2;
                        originalYLoc = yLocTemp - 1;
                        if (mooreNeighborhood[originalXLoc, originalYLoc].Location.X == -2 || mooreNeighborhood[originalXLoc, originalYLoc].Location.Y == -2)
                        {
                            originalXLoc = 1;
                            originalYLoc = 0;
                        }

                        return mooreNeighborhood[originalXLoc, originalYLoc];
                    }
                    else
                    {
                        return mooreNeighborhood[xLocTemp, yLocTemp];
                    }
                }
                else if (xLocTemp == 2 && yLocTemp == 2)
                {
                    // If the algorithm comes from the lower right corner of the image.
                    xLocTemp--;
                    return mooreNeighborhood[xLocTemp, yLocTemp];
                }
            }

            // Also reached for negative indices, which FindNextClockwisePoint passes when the
            // "coming from" location was not found.
            return new MoorePoint(false, -1, -1);
        }

        /// <summary>
        /// If the algorithm reaches the internal border of the Moore area then move that Moorearea 1 value closer to the border so that processing continues.
        /// </summary>
        /// <param name="pointFoundCloseToBorder">
        /// Denotes the location where the algorithm found a point where it was not possible to move from where it is.
        /// </param>
        /// <param name="imageArray">
        /// The image array.
        /// </param>
        /// <returns>
        /// Returns a new moore point found as close to the current point as possible.
        /// </returns>
        private static MoorePoint UpdatePointBecauseBorderReached(MoorePoint pointFoundCloseToBorder, byte[,] imageArray)
        {
            if (imageArray != null)
            {
                // Walks the point along the image edge: up the left side, right along y = 0, down
                // the right side, then left along the bottom. Each check clamps a step that went
                // one cell past the edge.
                double newCoordX = pointFoundCloseToBorder.Location.X;
                double newCoordY = pointFoundCloseToBorder.Location.Y;
                if (newCoordX == 0)
                {
                    newCoordY--;
                }

                if (newCoordY <= 0)
                {
                    if (newCoordY == -1)
                    {
                        newCoordY = 0;
                    }

                    newCoordX++;
                }

                if (newCoordX >= (imageArray.GetLength(0) - 1))
                {
                    if (newCoordX == imageArray.GetLength(0))
                    {
                        newCoordX = imageArray.GetLength(0) - 1;
                    }

                    newCoordY++;
                }

                if (newCoordY >= (imageArray.GetLength(1) - 1))
                {
                    if (newCoordY == imageArray.GetLength(1))
                    {
                        newCoordY = imageArray.GetLength(1) - 1;
                    }

                    newCoordX--;
                }

                bool coloredPoint = false;
                try
                {
                    // transpancyThreshhold is never assigned in this class, so it keeps its
                    // default value of 0, and any non-zero alpha counts as coloured. Only
                    // InvalidCastException is caught here. An index outside the array still throws
                    // IndexOutOfRangeException out of this method.
                    if (imageArray[(int)newCoordX, (int)newCoordY] > transpancyThreshhold)
                    {
                        coloredPoint = true;
                    }

                    return new MoorePoint(coloredPoint, newCoordX, newCoordY);
                }
                catch (InvalidCastException)
                {
                    // Fall through if not able to identify something is wrong anyways.
                }
            }

            return new MoorePoint(false, -1, -1);
        }

        /// <summary>
        /// Determines Moore's neighborhood as a 3x3 pixel matrix, being so that the initial point is always present in the middle and the rest of the array is sized so that points denoting
        /// the neighbors of the center point in the real image is located inside the array. This means that some items can be present out of the matrix bounds, this is handled later in the
        /// algorithm.
        /// </summary>
        /// <param name="center">
        /// The center of the clockwise searching algorithm.
        /// </param>
        /// <param name="imageArray">
        /// The image array.
        /// </param>
        /// <returns>
        /// The moorearea around the center point.
        /// </returns>
        private static MoorePoint[,] FindMooreNeighborhood(MoorePoint center, byte[,] imageArray)
        {
            // These two locals are named the other way round from the dimensions they hold, and
            // they are not used.
            int maxValueX = imageArray.GetLength(1);
            int maxValueY = imageArray.GetLength(0);
            MoorePoint[,] mooreNeighborhood = new MoorePoint[3, 3];

            // Initialize all values to be closed points.
            mooreNeighborhood[1, 1] = center;
            mooreNeighborhood[0, 0] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[0, 1] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[0, 2] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[1, 0] = new MoorePoint(false, -2, -2);

            mooreNeighborhood[1, 2] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[2, 0] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[2, 1] = new MoorePoint(false, -2, -2);
            mooreNeighborhood[2, 2] = new MoorePoint(false, -2, -2);

            // Now identify the values in the remaining areas if they are present within the image bounds.
            if (center.Location.X != 0)
            {
                if (center.Location.Y != 0)
                {
                    double testLocationXDouble = center.Location.X - 1;
                    double testLocationYDouble = center.Location.Y - 1;
                    mooreNeighborhood[0, 0] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
                }
            }

            if (center.Location.X != 0)
            {
                double testLocationXDouble = center.Location.X - 1;
                double testLocationYDouble = center.Location.Y;
                mooreNeighborhood[0, 1] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            if (center.Location.X != 0)
            {
                double testLocationXDouble = center.Location.X - 1;
                double testLocationYDouble = center.Location.Y + 1;
                mooreNeighborhood[0, 2] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            if (center.Location.Y != 0)
            {
                double testLocationXDouble = center.Location.X;
                double testLocationYDouble = center.Location.Y - 1;
                mooreNeighborhood[1, 0] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            // Upper bounds are compared against the array length, not the length minus 1. Cells
            // one past the edge are left for ResultToAdd to reject, and it marks them -2.
            if (center.Location.Y < imageArray.GetLength(1))
            {
                double testLocationXDouble = center.Location.X;
                double testLocationYDouble = center.Location.Y + 1;
                mooreNeighborhood[1, 2] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            if (center.Location.Y != 0)
            {
                double testLocationXDouble = center.Location.X + 1;
                double testLocationYDouble = center.Location.Y - 1;
                mooreNeighborhood[2, 0] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            if (center.Location.X < imageArray.GetLength(0))
            {
                double testLocationXDouble = center.Location.X + 1;
                double testLocationYDouble = center.Location.Y;
                mooreNeighborhood[2, 1] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
            }

            if (center.Location.X < imageArray.GetLength(0))
            {
                if (center.Location.Y < imageArray.GetLength(1))
                {
                    double testLocationXDouble = center.Location.X + 1;
                    double testLocationYDouble = center.Location.Y + 1;
                    mooreNeighborhood[2, 2] = ResultToAdd(testLocationXDouble, testLocationYDouble, imageArray, transpancyThreshhold);
                }
            }

            return mooreNeighborhood;
        }

        /// <summary>
        /// Determines if a point is inside the areas whithin the byte array and if so creates a new moore point.
        /// </summary>
        /// <param name="xpoint">
        /// The x location.
        /// </param>
        /// <param name="ypoint">
        /// The y location.
        /// </param>
        /// <param name="imageArray">
        /// The image array.
        /// </param>
        /// <param name="transpancyThreshhold">
        /// Determines if the transparent pixels should take part in this determination.
        /// </param>
        /// <returns>
        /// A new moore point.
        /// </returns>
        private static MoorePoint ResultToAdd(double xpoint, double ypoint, byte[,] imageArray, int transpancyThreshhold)
        {
            // Only the upper bounds are checked here. Callers are relied on to avoid negative
            // coordinates, which the "!= 0" guards in FindMooreNeighborhood do.
            if (xpoint < imageArray.GetLength(0) && ypoint < imageArray.GetLength(1))
            {
                if (imageArray[(int)xpoint, (int)ypoint] > transpancyThreshhold)
                {
                    return new MoorePoint(true, xpoint, ypoint);
                }
                else
                {
                    return new MoorePoint(false, xpoint, ypoint);
                }
            }
            else
            {
                return new MoorePoint(false, -2, -2);
            }
        }

        /// <summary>
        /// Splits the raw pixel data of an image into a two dimensional array that holds the alpha value of every pixel.
        /// </summary>
        /// <param name="array">
        /// The raw pixel data.
        /// </param>
        /// <param name="imageWidth">
        /// The width of the image in pixels.
        /// </param>
        /// <param name="stride">
        /// The number of bytes in a single row of the image.
        /// </param>
        /// <returns>
        /// The two dimensional pixel array or null if the image could not be split.
        /// </returns>
        private static byte[,] SplitByteArrayIntoTwo(byte[] array, int imageWidth, int stride)
        {
            bool useMoore = Constants.MapUseMoore;
            if (imageWidth != 0 && array != null)
            {
                // Requires the buffer length to be a multiple of the width and to hold at least
                // two rows' worth of bytes. Otherwise the method returns null, and no outline is
                // traced.
                int remainder = array.Length % imageWidth;
                try
                {
                    if (remainder == 0 && array.Length >= imageWidth * 2)
                    {
                        int imageHeight = array.Length / stride;
                        // The array is allocated as [width, height] and written as [column, row].
                        byte[,] pixelArray = new byte[imageWidth, imageHeight];
                        for (int row = 0; row < pixelArray.GetLength(1); row++)
                        {
                            for (int column = 0; column < pixelArray.GetLength(0); column++)
                            {
                                if (useMoore)
                                {
                                    // The alpha value is the fourth byte of every pixel.
                                    pixelArray[column, row] = array[(row * stride) + ((column * 4) + 3)];
                                }
                                else
                                {
                                    // With the Moore setting off, every pixel counts as visible,
                                    // so the traced outline follows the whole bitmap rectangle.
                                    pixelArray[column, row] = 1;
                                }
                            }
                        }

                        return pixelArray;
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                    LoggerExtensions.LogError(MapControlLog, "MAP: An image could not be split correctly in SplitByteArrayIntoTwo().");
                }
            }

            return null;
        }

        /// <summary>
        /// The point that the algorithm has arrived at represented as a coloured point (that are registred in a board bit) and x and y coordinates.
        /// </summary>
        private struct MoorePoint
        {
            #region Private Fields

            /// <summary>
            /// Used to distinguesh betweeen coloured points (true) and uncoloured points if something about the location is wrong.
            /// </summary>
            private bool _isColoredPoint;
            
            /// <summary>
            /// Denotes the X and Y location of the current point.
            /// </summary>
            private System.Windows.Point _location;
            #endregion

            #region Internal Constructors

            /// <summary>
            /// Creates a new moore point.
            /// </summary>
            /// <param name="isColoredPoint">
            /// Denotes if the current point is a coloured point.
            /// </param>
            /// <param name="x">
            /// Location in the X direction. 
            /// </param>
            /// <param name="y">
            /// Location in the Y direction. 
            /// </param>
            internal MoorePoint(bool isColoredPoint, double x, double y)
            {
                this._isColoredPoint = isColoredPoint;
                this._location = new Point(x, y);
            }
            #endregion

            #region Internal Properties

            /// <summary>
            /// Gets or sets a value indicating whether a point is a colored bit.
            /// </summary>
            internal bool IsColoredPoint 
            {
                get 
                {
                    return this._isColoredPoint;
                }
                  
                set 
                {
                    this._isColoredPoint = value;
                }
            }

            /// <summary>
            /// Gets or sets the location of a point.
            /// </summary>
            internal Point Location 
            {
                get 
                {
                    return this._location;
                }
                 
                set 
                {
                    this._location = value;
                }
            }

            #endregion
        }

        #endregion
    }
}
