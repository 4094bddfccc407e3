/*
 * Turns WPF map objects into display XML and back: view zone and PTZ preset paths and text boxes
 * are written as key/value pairs that XMLHandling.GenerateDisplayXML merges into a given or newly
 * created display XML string. Path geometry is stored as "x,y" points joined by 'L' in en-US
 * number format, and CreatePathGeometry parses that text back into one closed figure. LoadTextBox
 * reads every text box element in one query and builds a MapObjectTextBox from the values
 * SaveTextbox writes, so both methods must agree on element names and string formats. Load
 * failures are logged and answered with null or an empty geometry rather than an exception.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.Windows;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    /// <summary>
    /// Handles the Xaml data, and storing/loading it with.
    /// </summary>
    internal class XamlHandling
    {
        /// <summary>
        /// Every member is static, so the private constructor only stops instances being made.
        /// </summary>
        private XamlHandling()
        {
        }

        #region Get and Save

        /// <summary>
        /// Retrieves a PathGeometry as a string with the points described.
        /// </summary>
        /// <param name="path">The path representing the area that the view zone is inside</param>
        /// <returns>Returns a string when this line was: [100,100],[150,50],[300,300], returns as: 100,100L150,50L300,300</returns>
        internal static String ExtractGeometryDescripingPath(Path path)
        {
            // A null path gives null, while a path whose Data is not a PathGeometry, or has no
            // figures, gives an empty string.
            if (path != null)
            {
                // The 'as' cast yields null for any other Geometry type, which falls through to
                // the empty result.
                PathGeometry pathGeometry = path.Data as PathGeometry;
                PathFigure pathFigure = null;
                if (pathGeometry != null &&
                    pathGeometry.Figures.Count > 0)
                {
                    // Only the first figure is written; any further figures of the geometry are
                    // not saved.
                    pathFigure = pathGeometry.Figures[0];
                }

                String dataForSaving = "";

                // en-US formatting writes '.' as the decimal sign and ',' between X and Y, which
                // is the text Point.Parse reads back in CreatePathGeometry.
                CultureInfo cultureENUS = new CultureInfo("en-US", false);

                if (pathFigure != null)
                {
                    Point startPoint = pathFigure.StartPoint;
                    dataForSaving = startPoint.ToString(cultureENUS);
                    // Each point is followed by 'L'. Example: start (100,100) and segment points
                    // (150,50),(300,300) build "100,100L150,50L300,300L" before the last 'L' is
                    // trimmed.
                    dataForSaving += "L";
                    // Each segment is cast to PolyLineSegment by the foreach, so the figure is
                    // expected to hold only that segment type.
                    foreach (PolyLineSegment polyLines in pathFigure.Segments)
                    {
                        foreach (Point p in polyLines.Points)
                        {
                            dataForSaving += p.ToString(cultureENUS);
                            dataForSaving += "L";
                        }
                    }
                    // The 'L' after the start point is always present, so this trim is always
                    // valid; a figure with no segment points saves just "100,100".
                    dataForSaving = dataForSaving.Remove(dataForSaving.Length - 1);
                }

                return dataForSaving;
            }

            return null;
        }

        #endregion //Get and Save

        #region Load static methods

        /// <summary>
        /// Creates a closed PathGeometry from a string of points separated by 'L'
        /// </summary>
        /// <param name="data">The points, in the form written by ExtractGeometryDescripingPath</param>
        internal static PathGeometry CreatePathGeometry(String data)
        {
            // The logger is created before the checks so each catch block below can report the bad
            // input.
            ILogger constLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            // Null or empty text gives null, unlike a parse failure, which gives an empty
            // geometry.
            if (!String.IsNullOrEmpty(data))
            {
                // Example: "100,100L150,50L300,300" splits into three point strings; the first is
                // the start point and the rest become the polyline.
                string[] pointStrings = data.Split('L');
                int numberOfStrings = pointStrings.Length;

                if (numberOfStrings != 0)
                {
                    // The geometry exists before parsing starts, so a failure below still returns
                    // this object, just without a figure.
                    PathGeometry pathGeometry = new PathGeometry();

                    PathFigure pathFigure = new PathFigure();
                    try
                    {
                        // Point.Parse throws FormatException on malformed text such as a missing Y
                        // value; that exception and the others caught below stop the figure from
                        // being added.
                        pathFigure.StartPoint = Point.Parse(pointStrings[0]);
                        PolyLineSegment pathSegment = new PolyLineSegment();

                        // The loop starts at 1 because element 0 is already the start point.
                        for (int i = 1; i < pointStrings.Length; i++)
                        {
                            pathSegment.Points.Add(Point.Parse(pointStrings[i]));
                        }

                        // All remaining points go into one segment; text with a single point gives
                        // an empty segment and a figure of just the start point.
                        pathFigure.Segments.Add(pathSegment);
                        // Closing the figure joins the last point back to the start, so every
                        // loaded path is drawn as a closed polygon even though the saved text
                        // holds no closed flag.
                        pathFigure.IsClosed = true;
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    catch (FormatException err)
                    {
                        constLogger.LogError(@"A PathGeometry could not be created correctly. Type of error: {ExceptionType}. This was the data: {GeometryData} This was the error message: {ExceptionMessage}", err.GetType().Name, data, err.Message);
                    }
                    catch (InvalidOperationException err)
                    {
                        constLogger.LogError(@"A PathGeometry could not be created correctly. Type of error: {ExceptionType}. This was the data: {GeometryData} This was the error message: {ExceptionMessage}", err.GetType().Name, data, err.Message);
                    }
                    catch (ArgumentException err)
                    {
                        constLogger.LogError(@"A PathGeometry could not be created correctly. Type of error: {ExceptionType}. This was the data: {GeometryData} This was the error message: {ExceptionMessage}", err.GetType().Name, data, err.Message);
                    }
                    catch (NotSupportedException err)
                    {
                        constLogger.LogError(@"A PathGeometry could not be created correctly. Type of error: {ExceptionType}. This was the data: {GeometryData} This was the error message: {ExceptionMessage}", err.GetType().Name, data, err.Message);
                    }

                    // Returned even after a logged error; in that case the geometry has no
                    // figures, because the figure is added only as the last step of the try block.
                    return pathGeometry;
                }
            }

            return null;
        }

        #region save

        /// <summary>
        /// Writes a PTZ preset path's points, its fill and, when given, its home flag into display
        /// XML and returns the result, or null for a null path.
        /// </summary>
        internal static String SavePTZPresetPath(Path path, String displayXML, bool? isHome = null)
        {
            if (path != null)
            {
                String finalDisplayXML = "";
                // With no display XML a new root is created; otherwise the given XML is passed on
                // so the elements below are written into it.
                if (String.IsNullOrEmpty(displayXML))
                {
                    // Create XML Root for Display XML
                    finalDisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                }
                else
                {
                    finalDisplayXML = displayXML;
                }

                List<KeyValuePair<String, String>> keyValuePairs = new List<KeyValuePair<string, string>>();


                // The points use the 'L'-joined format of ExtractGeometryDescripingPath, which
                // CreatePathGeometry can read back.
                String data = ExtractGeometryDescripingPath(path);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.PtzPresetPathXMLElementName, data));


                // The brush is turned into text by ColorSelection.PrepareBrushForSave.
                String fill = ColorSelection.PrepareBrushForSave(path.Fill);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.PtZPresetFillXMLElementName, fill));

                // Save PTZ Preset. If the value is null, then that element type will not be added, or replaced
                // This will preserve older values
                if (isHome != null)
                {
                    // A bool? that holds a value prints as "True" or "False", text that
                    // bool.TryParse accepts when ShouldCallMoveTo reads this element.
                    string isHomeString = isHome.ToString();
                    keyValuePairs.Add(new KeyValuePair<string, string>(Constants.PtzPresetIsHomeXMLElementName, isHomeString));
                }

                // All pairs are written in one call to GenerateDisplayXML, which returns the
                // updated XML string.
                finalDisplayXML = XMLHandling.GenerateDisplayXML(finalDisplayXML, keyValuePairs);

                return finalDisplayXML;
            }

            return null;
        }

        /// <summary>
        /// Save path to displayXML
        /// </summary>
        /// <param name="path">The path that is to be saved</param>
        /// <returns>If a path is not null, return a string, otherwise return null.</returns>
        internal static String SaveViewZone(Path path, String displayXML)
        {
            if (path != null)
            {
                CultureInfo cultureENUS = new CultureInfo("en-US", false);

                String finalDisplayXML = "";
                if (String.IsNullOrEmpty(displayXML))
                {
                    // Create XML Root for Display XML
                    finalDisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                }
                else
                {
                    finalDisplayXML = displayXML;
                }

                List<KeyValuePair<String, String>> keyValuePairs = new List<KeyValuePair<string, string>>();

                // en-US formatting keeps '.' as the decimal sign, so a thickness of 2.5 is saved
                // as "2.5" on every machine.
                String strokeThickness = path.StrokeThickness.ToString(cultureENUS);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.ViewzoneStrokeThicknessXMLElementName, strokeThickness));

                String fill = ColorSelection.PrepareBrushForSave(path.Fill);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.ViewzoneFillXMLElementName, fill));

                // Points saved here use the same 'L'-joined format that CreatePathGeometry parses.
                String data = ExtractGeometryDescripingPath(path);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.ViewzonePathXMLElementName, data));

                finalDisplayXML = XMLHandling.GenerateDisplayXML(finalDisplayXML, keyValuePairs);

                return finalDisplayXML;
            }

            return null;
        }

        /// <summary>
        /// Writes the text box properties that LoadTextBox reads into display XML; a null text box
        /// gives null.
        /// </summary>
        internal static String SaveTextbox(MapObjectTextBox textbox, String displayXML)
        {
            if (textbox != null)
            {
                CultureInfo cultureENUS = new CultureInfo("en-US", false);

                String finalDisplayXML = "";
                // Same choice as the other save methods: a new root when no XML is given,
                // otherwise the given XML is written into.
                if (String.IsNullOrEmpty(displayXML))
                {
                    // Create XML Root for Display XML
                    finalDisplayXML = XMLHandling.CreateXMLRootForDisplayXML();
                }
                else
                {
                    finalDisplayXML = displayXML;
                }

                List<KeyValuePair<String, String>> keyValuePairs = new List<KeyValuePair<string, string>>();

                // Properties of the textbox that needs saving
                // The properties not added are the ones we can't or don't really need to control via our admin client
                // The properties non added can be found and read in WpfControlAdmin.
                String isReadOnly = textbox.IsReadOnly.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockIsReadOnlyXMLElementName, isReadOnly));

                String acceptsReturn = textbox.AcceptsReturn.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockAcceptsReturnXMLElementName, acceptsReturn));

                String acceptsTab = textbox.AcceptsTab.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockAcceptsTabXMLElementName, acceptsTab));

                String isUndoEnabled = textbox.IsUndoEnabled.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockIsUndoEnabledXMLElementName, isUndoEnabled));

                String borderBrush = ColorSelection.PrepareBrushForSave(textbox.BorderBrush);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockBorderBrushXMLElementName, borderBrush));

                // LoadTextBox splits this text on ',' and accepts either one value for all sides
                // or four values in the order left, top, right, bottom.
                String borderThickness = textbox.BorderThickness.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockBorderThicknessXMLElementName, borderThickness));

                // Only the family name is kept; LoadTextBox rebuilds the FontFamily from this
                // string.
                String fontFamily = textbox.FontFamily.Source;
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockFontFamilyXMLElementName, fontFamily));

                // Written with en-US formatting because LoadTextBox parses the size with the same
                // culture.
                String fontSize = textbox.FontSize.ToString(cultureENUS);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockFontSizeXMLElementName, fontSize));

                // LoadTextBox only acts on "Italic"; any other saved style leaves the loaded text
                // box with its default style.
                String fontStyle = textbox.FontStyle.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockFontStyleXMLElementName, fontStyle));

                // On load only "Bold" and "Normal" are applied, so other weights come back as the
                // default weight.
                String fontWeight = textbox.FontWeight.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockFontWeightXMLElementName, fontWeight));

                String isHitTestVisible = textbox.IsHitTestVisible.ToString();
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockIsHitTestVisibleXMLElementName, isHitTestVisible));

                // Only the location of the first decoration is saved, and an empty string when
                // there is none; on load only "Underline" is applied.
                String textDecorations = "";
                if (textbox.TextDecorations != null &&
                    textbox.TextDecorations.Count > 0)
                {
                    textDecorations = textbox.TextDecorations[0].Location.ToString();
                }
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockTextDecorationsXMLElementName, textDecorations));

                String background = ColorSelection.PrepareBrushForSave(textbox.Background);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockBackgroundXMLElementName, background));

                String foreground = ColorSelection.PrepareBrushForSave(textbox.Foreground);
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockForegroundXMLElementName, foreground));

                // The text is stored as given; GenerateDisplayXML writes it as the value of its
                // element.
                String text = textbox.Text;
                keyValuePairs.Add(new KeyValuePair<string, string>(Constants.TextblockTextXMLElementName, text));

                finalDisplayXML = XMLHandling.GenerateDisplayXML(finalDisplayXML, keyValuePairs);

                return finalDisplayXML;
            }

            return null;
        }


        #endregion

        #region Load

        /// <summary>
        /// Rebuilds a text box from display XML written by SaveTextbox; null or empty XML, or any
        /// missing or unparsable value, gives null and a logged error.
        /// </summary>
        internal static MapObjectTextBox LoadTextBox(String displayXML)
        {
            if (!String.IsNullOrEmpty(displayXML))
            {
                ILogger constLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
                CultureInfo cultureENUS = new CultureInfo("en-US", false);

                // All fifteen element names are queried in one call, and the returned dictionary
                // is indexed by these same names.
                List<string> queryElementNameList = new List<string>();
                queryElementNameList.Add(Constants.TextblockIsReadOnlyXMLElementName);
                queryElementNameList.Add(Constants.TextblockAcceptsReturnXMLElementName);
                queryElementNameList.Add(Constants.TextblockAcceptsTabXMLElementName);
                queryElementNameList.Add(Constants.TextblockIsUndoEnabledXMLElementName);
                queryElementNameList.Add(Constants.TextblockBorderBrushXMLElementName);
                queryElementNameList.Add(Constants.TextblockBorderThicknessXMLElementName);
                queryElementNameList.Add(Constants.TextblockFontFamilyXMLElementName);
                queryElementNameList.Add(Constants.TextblockFontSizeXMLElementName);
                queryElementNameList.Add(Constants.TextblockFontStyleXMLElementName);
                queryElementNameList.Add(Constants.TextblockFontWeightXMLElementName);
                queryElementNameList.Add(Constants.TextblockIsHitTestVisibleXMLElementName);
                queryElementNameList.Add(Constants.TextblockTextDecorationsXMLElementName);
                queryElementNameList.Add(Constants.TextblockBackgroundXMLElementName);
                queryElementNameList.Add(Constants.TextblockForegroundXMLElementName);
                queryElementNameList.Add(Constants.TextblockTextXMLElementName);

                Dictionary<String, String> readValues = XMLHandling.ReadMultipleXMLElement(displayXML, queryElementNameList);

                // Any element missing from the dictionary makes the indexer throw
                // KeyNotFoundException, which ends the load through the catch below.
                try
                {
                    String isReadOnly = readValues[Constants.TextblockIsReadOnlyXMLElementName];
                    String acceptsReturn = readValues[Constants.TextblockAcceptsReturnXMLElementName];
                    String acceptsTab = readValues[Constants.TextblockAcceptsTabXMLElementName];
                    String isUndoEnabled = readValues[Constants.TextblockIsUndoEnabledXMLElementName];
                    String borderBrush = readValues[Constants.TextblockBorderBrushXMLElementName];
                    String borderThickness = readValues[Constants.TextblockBorderThicknessXMLElementName];
                    String fontFamily = readValues[Constants.TextblockFontFamilyXMLElementName];
                    String fontSize = readValues[Constants.TextblockFontSizeXMLElementName];
                    String fontStyle = readValues[Constants.TextblockFontStyleXMLElementName];
                    String fontWeight = readValues[Constants.TextblockFontWeightXMLElementName];
                    String isHitTestVisible = readValues[Constants.TextblockIsHitTestVisibleXMLElementName];
                    String textDecorations = readValues[Constants.TextblockTextDecorationsXMLElementName];
                    String background = readValues[Constants.TextblockBackgroundXMLElementName];
                    String foreground = readValues[Constants.TextblockForegroundXMLElementName];
                    String text = readValues[Constants.TextblockTextXMLElementName];

                    MapObjectTextBox textbox = new MapObjectTextBox();
                    // Boolean.Parse accepts "True" or "False" regardless of case and throws
                    // FormatException on other text or ArgumentNullException on null; both are
                    // caught below.
                    textbox.IsReadOnly = Boolean.Parse(isReadOnly);
                    textbox.AcceptsReturn = Boolean.Parse(acceptsReturn);
                    bool acceptsTabValue;
                    // AcceptsTab uses TryParse instead, so a missing or bad value sets false
                    // rather than failing the whole load.
                    textbox.AcceptsTab = Boolean.TryParse(acceptsTab, out acceptsTabValue) && acceptsTabValue;
                    textbox.IsUndoEnabled = Boolean.Parse(isUndoEnabled);
                    textbox.BorderBrush = ColorSelection.LoadBrush(borderBrush);

                    // Example: "1,2,3,4" gives Left 1, Top 2, Right 3, Bottom 4, and "2" gives 2
                    // on every side; any other count of values leaves the default thickness.
                    String[] values = borderThickness.Split(',');
                    switch (values.Length)
                    {
                        case 1:
                            // en-US and the invariant culture used below both read '.' as the
                            // decimal sign, so both cases parse the same text alike.
                            textbox.BorderThickness = new Thickness(Double.Parse(values[0], cultureENUS));
                            break;
                        case 4:
                            Thickness newThickness = new Thickness();
                            newThickness.Left = Double.Parse(values[0], CultureInfo.InvariantCulture);
                            newThickness.Top = Double.Parse(values[1], CultureInfo.InvariantCulture);
                            newThickness.Right = Double.Parse(values[2], CultureInfo.InvariantCulture);
                            newThickness.Bottom = Double.Parse(values[3], CultureInfo.InvariantCulture);
                            textbox.BorderThickness = newThickness;
                            break;
                    }

                    textbox.FontFamily = new FontFamily(fontFamily);
                    // A size that is not a number throws FormatException, and one out of double
                    // range throws OverflowException; both are caught below.
                    textbox.FontSize = Double.Parse(fontSize, cultureENUS);

                    // Values are compared exactly, so "italic" in lower case is not applied.
                    if (fontStyle.Equals("Italic"))
                    {
                        textbox.FontStyle = FontStyles.Italic;
                    }

                    if (fontWeight.Equals("Bold"))
                    {
                        textbox.FontWeight = FontWeights.Bold;
                    }
                    else if (fontWeight.Equals("Normal"))
                    {
                        textbox.FontWeight = FontWeights.Normal;
                    }

                    // A bad hit test value also ends the load, even after the fonts have been set.
                    textbox.IsHitTestVisible = Boolean.Parse(isHitTestVisible);

                    // Any saved location other than "Underline", including the empty string,
                    // leaves the text box without decorations.
                    if (textDecorations.Equals("Underline"))
                    {
                        textbox.TextDecorations = TextDecorations.Underline;
                    }

                    // Both brushes are rebuilt by ColorSelection.LoadBrush from the text
                    // PrepareBrushForSave wrote.
                    textbox.Background = ColorSelection.LoadBrush(background);
                    textbox.Foreground = ColorSelection.LoadBrush(foreground);
                    textbox.Text = text;

                    // Reached only when every value was read and parsed; a failure at any step
                    // drops the half-set text box.
                    return textbox;
                }
                catch (KeyNotFoundException err)
                {
                    // Each catch only logs, and control falls through to the null return below.
                    constLogger.LogError(err, "MAP: Text could not be loaded because an illegal value was about to be loaded. This was the error message: {ExceptionMessage}", err.Message);
                }
                catch (ArgumentNullException err)
                {
                    constLogger.LogError(err, "MAP: Text could not be loaded because a value was not read correctly and was null. This was the error message: {ExceptionMessage}", err.Message);
                }
                catch (FormatException err)
                {
                    constLogger.LogError(err, "MAP: Text could not be loaded because a value was in an incorrect format. This was the error message: {ExceptionMessage}", err.Message);
                }
                catch (OverflowException err)
                {
                    constLogger.LogError(err, "MAP: Text could not be loaded because a value caused an overflow. This was the error message: {ExceptionMessage}", err.Message);
                }
            }

            // Reached for empty input and after any logged load failure.
            return null;
        }

        #endregion

        #endregion
    }
}
