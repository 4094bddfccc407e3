using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Hosting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using System.Web;

using System.Runtime.Serialization.Json;

using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.Extensions;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.InputValidation;
using VideoOS.RemoteClient.UI.Common.Data.PerformanceCounting;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Messaging;
using VideoOS.RemoteClient.Application.View;

using VideoOS.RemoteClient.UI.Common.WPF.PlatformInfo;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

using VideoOS.WebService.Common;
using VideoOS.WebService.Common.WebApiClient;
using VideoOS.WebService.Common.Enums;

using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.Data.Login;
using VideoOS.UI.Common.WPF.Utils;

using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.ToolBoxSettings;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Util.SVGUtils;
using VideoOS.RemoteClient.Plugin.Map.Windows;

using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.Views;

using VideoOS.RemoteClient.Plugin.Map.Communication.MapFileProvider;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Plugin.Map.Utilities;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map
{
    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Calculates the path for each preset once the ptz camera is placed on the map.
        /// </summary>
        /// <param name="cameraPosition"></param>
        /// <param name="presetCount"></param>
        /// <param name="ptzCameraSize">The size of the minimized ptz camera.</param>
        private PTZPresetInformation[] CalculatePTZPresetPaths(Point cameraPosition, int presetCount, Size ptzCameraSize)
        {
            if (presetCount < 0)
            {
                return null;
            }

            // Spacing is 360 divided evenly, capped at Constants.PTZPresetMaxAngleBetweenPresets
            // so a few presets bunch together instead of spreading round the camera. For example,
            // with 4 presets the even spacing is 90; a cap of 30 gives 30.
            var angleBetweenPresets = 360d / presetCount;
            if (angleBetweenPresets > Constants.PTZPresetMaxAngleBetweenPresets)
            {
                angleBetweenPresets = Constants.PTZPresetMaxAngleBetweenPresets;
            }
            double angle;

            // The start angle puts the fan of presets symmetric around angle 0. With an even count
            // and spacing 30, 4 presets start at (2 - 1) * 30 + 15 = 45, giving 45, 15, -15, -45.
            // With an odd count, 3 presets start at 1 * 30 = 30, giving 30, 0, -30.
            if (presetCount % 2 == 0)
            {
                angle = (presetCount / 2 - 1) * angleBetweenPresets + angleBetweenPresets / 2;
            }
            else
            {
                angle = presetCount / 2 * angleBetweenPresets;
            }

            // Kept so the search below can stop once the angle has turned a full circle past the
            // start.
            var startangle = angle;
            var paths = new List<PTZPresetInformation>();

            // The origin is the centre of the minimized camera icon, not its top-left corner.
            var origo = new Point();
            origo.X = cameraPosition.X;
            origo.Y = cameraPosition.Y;
            origo.X += ptzCameraSize.Width / 2;
            origo.Y += ptzCameraSize.Height / 2;

            for (var i = 0; i < presetCount; i++)
            {
                var data = new Path();
                try
                {
                    data.Style = FindResource("PtzPresetPathStyle") as Style;
                }
                catch (ResourceReferenceKeyNotFoundException)
                {
                    data.Stroke = Brushes.Black;
                    data.StrokeThickness = 2;
                    data.Fill = new SolidColorBrush(Colors.Blue);
                    data.Fill.Opacity = 0.7;
                    data.IsHitTestVisible = false;
                }

                // Height and distance shrink as the icon size setting grows, so the presets scale
                // with the camera icon.
                var tempheight = Constants.PTZPresetHeight - 4 * _mapViewItem.SetIconSize;
                var tempdistance = Constants.PTZPresetDistanceFromCamera - 6.4 * _mapViewItem.SetIconSize;
                data.Data = CreatePTZPath(Constants.PTZPresetSize, tempheight, tempdistance);

                var pathposition = new Point();

                // Bounds come from the map image when the first canvas child holds one, otherwise
                // from the canvas. Presets are then kept inside the picture rather than the whole
                // canvas.
                var mapWidth = _canvasMap.ActualWidth;
                var mapHeight = _canvasMap.ActualHeight;
                var container = _canvasMap.Children[0] as MapContentControl;
                if (container != null)
                {
                    var mapImage = container.Content as Image;
                    if (mapImage != null)
                    {
                        mapWidth = mapImage.ActualWidth;
                        mapHeight = mapImage.ActualHeight;
                    }
                }

                // This walks the angle downward one spacing step at a time until the preset lands
                // inside the map, inset by half the distance. A preset that doesn't fit takes the
                // next free slot, so later presets shift along with it.
                while (angle > startangle - 360d)
                {

                    // The radius adds half the path height so the point is the middle of the
                    // shape, not its inner edge.
                    pathposition = CalculatePointOnCircle(origo, tempdistance + data.Data.Bounds.Height / 2, angle);

                    var outerBoundaryDistance = tempdistance / 2;

                    if (pathposition.X < outerBoundaryDistance ||
                        pathposition.Y < outerBoundaryDistance ||
                        pathposition.X + outerBoundaryDistance > mapWidth ||
                        pathposition.Y + outerBoundaryDistance > mapHeight)
                    {
                        angle -= angleBetweenPresets;
                        continue;
                    }

                    break;
                }

                // After a full turn with no position inside the map, the loop stops. The returned
                // array can then be shorter than presetCount, or empty.
                if (angle < startangle - 360d)
                {
                    break;
                }

                var ptzPresetInformation = new PTZPresetInformation();
                ptzPresetInformation.Path = data;

                // This turns the decreasing placement angle into a positive rotation. For example,
                // 45 becomes 315, and -45 becomes 45. This matches the way CalculatePointOnCircle
                // measures angles.
                if (angle > 0)
                {
                    ptzPresetInformation.Angle = 360d - angle;
                }
                else
                {
                    ptzPresetInformation.Angle = -1 * angle;
                }

                var pathOffset = new Point();
                pathOffset.X = 0;
                pathOffset.Y = 0;

                // Half the path size plus stroke is subtracted so the shape is centred on the
                // point computed on the circle.
                pathOffset.X = data.Data.Bounds.Width + data.StrokeThickness;
                pathOffset.Y = data.Data.Bounds.Height + data.StrokeThickness;

                pathposition.X -= pathOffset.X / 2;
                pathposition.Y -= pathOffset.Y / 2;

                pathposition.X = pathposition.X + 1;
                pathposition.Y = pathposition.Y + 1;

                ptzPresetInformation.Position = pathposition;
                // The next preset continues from wherever this one was placed, not from its ideal
                // slot.
                angle -= angleBetweenPresets;

                paths.Add(ptzPresetInformation);
            }

            return paths.ToArray();
        }

        /// <summary>
        /// Creates a path for the PTZ preset.
        /// </summary>
        /// <param name="widthInDegrees"></param>
        /// <param name="heightInPixels"></param>
        /// <param name="distanceToOrigoInPixels"></param>
        private PathGeometry CreatePTZPath(double widthInDegrees, double heightInPixels, double distanceToOrigoInPixels)
        {
            // The shape is a ring segment with straight edges, widthInDegrees wide and
            // heightInPixels deep, starting distanceToOrigoInPixels from the centre. Its four
            // corners are computed around angle 0.
            var halfWidthInDegree = widthInDegrees / 2;
            var bottomElementBottomLine = heightInPixels + distanceToOrigoInPixels;
            double angle;

            // The left corners use the negative half-width, so their sine and X values are
            // negative.
            angle = halfWidthInDegree * -1 * (Math.PI / 180);
            var topElementBottomLineLeftY = Math.Cos(angle) * distanceToOrigoInPixels;
            var topElementBottomLineLeftX = Math.Sin(angle) * distanceToOrigoInPixels;
            var bottomElementBottomLineLeftY = Math.Cos(angle) * bottomElementBottomLine;
            var bottomElementBottomLineLeftX = Math.Sin(angle) * bottomElementBottomLine;

            angle = halfWidthInDegree * (Math.PI / 180);
            var bottomElementBottomLineRightY = Math.Cos(angle) * bottomElementBottomLine;
            var bottomElementBottomLineRightX = Math.Sin(angle) * bottomElementBottomLine;
            var topElementBottomLineRightY = Math.Cos(angle) * distanceToOrigoInPixels;
            var topElementBottomLineRightX = Math.Sin(angle) * distanceToOrigoInPixels;

            //Align the Y axis to zero.
            bottomElementBottomLineLeftY += topElementBottomLineLeftY * -1;
            // Every Y is shifted by the inner-left corner, so that corner sits at Y = 0 and the
            // geometry starts at the top of its own bounds.
            bottomElementBottomLineRightY += topElementBottomLineLeftY * -1;
            topElementBottomLineRightY += topElementBottomLineLeftY * -1;
            topElementBottomLineLeftY = 0;

            //Align the X axis to zero.
            topElementBottomLineLeftX += bottomElementBottomLineLeftX * -1;
            // Every X is shifted by the outer-left corner, which is the leftmost point, so all X
            // values are zero or more.
            bottomElementBottomLineRightX += bottomElementBottomLineLeftX * -1;
            topElementBottomLineRightX += bottomElementBottomLineLeftX * -1;
            bottomElementBottomLineLeftX = 0;

            var figure = new PathFigure();
            figure.StartPoint = new Point(topElementBottomLineLeftX, topElementBottomLineLeftY);

            var polyLineSegment = new PolyLineSegment();
            polyLineSegment.Points.Add(new Point(bottomElementBottomLineLeftX, bottomElementBottomLineLeftY));
            polyLineSegment.Points.Add(new Point(bottomElementBottomLineRightX, bottomElementBottomLineRightY));
            polyLineSegment.Points.Add(new Point(topElementBottomLineRightX, topElementBottomLineRightY));
            figure.Segments.Add(polyLineSegment);
            // Closing the figure draws the inner edge back to the start point.
            figure.IsClosed = true;

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        /// <summary>
        /// Calculates a point on a given circle from a origo, a given angle and a radius.
        /// </summary>
        /// <param name="origo">
        /// The origo from which the angle will be measured.
        /// </param>
        /// <param name="radius">
        /// The radius of the circle which the point will be located on.
        /// </param>
        /// <param name="angle">
        /// The angle in degrees which determines where on the circle the point should be calculated.
        /// </param>
        /// <returns>
        /// Returns a point which is located on the circle at a given angle.
        /// </returns>
        private Point CalculatePointOnCircle(Point origo, double radius, double angle)
        {
            // X uses the sine and Y uses the cosine, so angle 0 points straight down in WPF screen
            // coordinates, and positive angles move towards +X. For example, with radius 10 and
            // angle 90, the point is origo.X + 10 at origo.Y.
            var point = new Point();
            var angleInRadian = angle * (Math.PI / 180);
            point.X = origo.X + Math.Sin(angleInRadian) * radius;
            point.Y = origo.Y + Math.Cos(angleInRadian) * radius;
            return point;
        }

        /// <summary>
        /// Prepare the given name, position and display XML in a <see cref="VisualElement"/> object for creation on server.
        /// </summary>
        /// <param name="name">Name of the new object.</param>
        /// <param name="position">The position for a GPS PointsObject.</param>
        /// <param name="angle">Viewing angle.</param>
        /// <param name="displayXML">Display XML for the new object.</param>
        /// <param name="PTZCameraID">The id of the PTZ camera</param>
        /// <returns></returns>
        private VisualElement PreparePTZPreset(string name, Point position, double angle, string displayXML, string PTZCameraID)
        {
            // Returns null when name or displayXML is null. Callers must handle that before
            // building a preset list.
            if (name != null && displayXML != null)
            {
                var readyForCreationInServer = new VisualElement();
                var upperLeftPosition = new Position();
                // Map X is stored in Latitude and Y in Longitude. Together with IsRealGPS false,
                // these are map pixel positions, not geographic ones.
                upperLeftPosition.Latitude = position.X;
                upperLeftPosition.Longitude = position.Y;
                upperLeftPosition.Angle = angle;

                Position lowerRightPosition = null;
                var bounds = new Bounds();
                bounds.UpperLeftOrCenterPosition = upperLeftPosition;
                bounds.LowerRightPosition = lowerRightPosition;
                bounds.IsRealGPS = false;

                readyForCreationInServer.ID = new TypeID();
                // ID.ID is left null. The duplicate check therefore relies on the related camera
                // and the name, not on the ID.
                readyForCreationInServer.ID.ID = null;
                readyForCreationInServer.ID.Type = new Guid(Constants.objectTypePTZPreset);
                readyForCreationInServer.Name = name;

                //The related object ID is the PTZ camera the preset is created for.
                readyForCreationInServer.RelationID = new TypeID();
                readyForCreationInServer.RelationID.ID = PTZCameraID;
                readyForCreationInServer.RelationID.Type = new Guid(Constants.objectTypePTZCamera);

                readyForCreationInServer.VisualOwnerID = new TypeID();
                readyForCreationInServer.VisualOwnerID.ID = _guidMap;
                readyForCreationInServer.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);

                readyForCreationInServer.DisplayXML = displayXML;
                readyForCreationInServer.Bounds = bounds;

                ColorSelection.SetControlColorOnNewObject(readyForCreationInServer);
                return readyForCreationInServer;
            }
            return null;
        }

        /// <summary>
        /// Inserts a number of PTZ preset's on the map.
        /// </summary>
        /// <param name="presets">An array of presets</param>
        private void InsertPTZPresetsOnMap(List<VisualElement> presets)
        {
            // A null list does nothing. Presets already on the map for the same camera with the
            // same name are skipped, but an empty result is still passed to CreateObjectsOnServer.
            if (presets != null)
            {
                var objectsToCreate = new List<VisualElement>();

                foreach (var preset in presets)
                {
                    //If is not already on the map.
                    if (IsPTZPresetAlreadyOnMap(preset) == false)
                    {
                        objectsToCreate.Add(preset);
                    }
                }

                // The creation is only queued on the communication thread, so the method returns
                // before the server call finishes, and failures are not seen here.
                CreateObjectsOnServer(objectsToCreate.ToArray());
            }
        }

        /// <summary>
        /// Prepare the given name, position and display XML in a <see cref="VisualElement"/> object for creation on server.
        /// </summary>
        /// <param name="selectedType">Type of the new object.</param>
        /// <param name="position">The position for a GPS PointsObject/rectangle top left corner.</param>
        /// <param name="id">Id of the new object.</param>
        /// <param name="name">Name of the new object.</param>
        /// <param name="displayXML">Display XML for the new object.</param>
        /// <returns></returns>
        private VisualElement[] PrepareObjectsForMap(Guid selectedType, Point position, string id, string name, string displayXML)
        {
            // Index 0 is the element and index 1 is its name label. InsertObjectOnMap relies on
            // this order and length.
            var readyobjectwithtext = new VisualElement[2];

            var upperLeftPosition = new Position();
            upperLeftPosition.Latitude = position.X;
            upperLeftPosition.Longitude = position.Y;

            Position lowerRightPosition = null;
            var bounds = new Bounds();
            bounds.UpperLeftOrCenterPosition = upperLeftPosition;
            bounds.LowerRightPosition = lowerRightPosition;
            bounds.IsRealGPS = false;

            var readyForCreationInServer = new VisualElement();
            readyForCreationInServer.ID = new TypeID();
            readyForCreationInServer.ID.ID = id;
            readyForCreationInServer.ID.Type = selectedType;
            readyForCreationInServer.VisualOwnerID = new TypeID();
            readyForCreationInServer.VisualOwnerID.ID = _guidMap;
            readyForCreationInServer.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);
            readyForCreationInServer.DisplayXML = displayXML;
            readyForCreationInServer.Name = name;

            readyForCreationInServer.Bounds = bounds;

            ColorSelection.SetControlColorOnNewObject(readyForCreationInServer);

            readyobjectwithtext[0] = readyForCreationInServer;

            // BoundsLocationOtherThanText needs to work with the point in the upper left corner
            // even if the map element top/left point is actually in another
            // position dependent on the orientation of the element.
            //
            bounds.UpperLeftOrCenterPosition = BoundsLocationOtherThanText(upperLeftPosition, readyForCreationInServer, selectedType, 0, 0);

            var textPosition = new Position();
            textPosition.Latitude = position.X;
            // The label is placed NameOffset below the element's given point, before
            // BoundsLocationOfTextObjects adjusts it.
            textPosition.Longitude = position.Y + NameOffset;

            Position lowerRightPosition2 = null;
            var boundsForText = new Bounds();
            boundsForText.UpperLeftOrCenterPosition = textPosition;
            boundsForText.LowerRightPosition = lowerRightPosition2;
            boundsForText.IsRealGPS = false;

            var readyTextObjectForCreationInServer = new VisualElement();
            readyTextObjectForCreationInServer.ID = new TypeID();
            readyTextObjectForCreationInServer.ID.ID = null;
            readyTextObjectForCreationInServer.ID.Type = new Guid(Constants.objectTypeText);

            readyTextObjectForCreationInServer.VisualOwnerID = new TypeID();
            readyTextObjectForCreationInServer.VisualOwnerID.ID = _guidMap;
            readyTextObjectForCreationInServer.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);

            readyTextObjectForCreationInServer.RelationID = new TypeID();
            // The label points at the element's id, so IsNameOnMap can find it later. If id is
            // null, the label has no usable relation.
            readyTextObjectForCreationInServer.RelationID.ID = readyForCreationInServer.ID.ID;
            readyTextObjectForCreationInServer.RelationID.Type = selectedType;

            var textbox = new MapObjectTextBox { IsHitTestVisible = false, IsReadOnly = false };
            // Without a font selection, the text box keeps its default font.
            if (_fontSelection != null)
            {
                if (_fontSelection.FontFamilySelected != null)
                {
                    textbox.FontFamily = _fontSelection.FontFamilySelected;
                }
                textbox.FontSize = _fontSelection.FontSizeSelected;
                textbox.FontStyle = _fontSelection.FontStyleSelected;
                textbox.FontWeight = _fontSelection.FontWeightSelected;
                textbox.TextDecorations = _fontSelection.TextDecorationSelected;
            }

            readyTextObjectForCreationInServer.DisplayXML = XamlHandling.SaveTextbox(textbox, readyTextObjectForCreationInServer.DisplayXML);
            ColorSelection.SetControlColorOnNewObject(readyTextObjectForCreationInServer);
            readyTextObjectForCreationInServer.Name = name;
            readyTextObjectForCreationInServer.Bounds = boundsForText;

            BoundsLocationOfTextObjects(readyTextObjectForCreationInServer);

            readyobjectwithtext[1] = readyTextObjectForCreationInServer;

            return readyobjectwithtext;
        }

        /// <summary>
        /// Prepare the given name, position and display XML in a <see cref="VisualElement"/> object for creation on server.
        /// </summary>
        /// <param name="position">The position the new text.</param>
        /// <param name="id">Id of the new object.</param>
        /// <returns></returns>
        private VisualElement PrepareTextObjectForMap(Point position, string id)
        {
            var width = Double.MaxValue;
            var height = Double.MaxValue;
            if (_mapImage != null)
            {
                width = _mapImage.ActualWidth;
                height = _mapImage.ActualHeight;
            }

            var upperLeftPosition = new Position();
            // Negative coordinates are clamped to 0 so the text never starts left of or above the
            // map origin.
            upperLeftPosition.Latitude = position.X < 0 ? 0 : position.X;
            upperLeftPosition.Longitude = position.Y < 0 ? 0 : position.Y;

            Position lowerRightPosition = null;
            var bounds = new Bounds();
            bounds.UpperLeftOrCenterPosition = upperLeftPosition;
            bounds.LowerRightPosition = lowerRightPosition;
            bounds.IsRealGPS = false;

            var readyForCreationInServer = new VisualElement();
            readyForCreationInServer.ID = new TypeID();
            readyForCreationInServer.ID.ID = id;
            readyForCreationInServer.ID.Type = new Guid(Constants.objectTypeText);
            readyForCreationInServer.VisualOwnerID = new TypeID();
            readyForCreationInServer.VisualOwnerID.ID = _guidMap;
            readyForCreationInServer.VisualOwnerID.Type = new Guid(Constants.objectTypeMap);
            readyForCreationInServer.RelationID = null;

            // The text and name start empty, and the box is hit-testable so the user can type into
            // it once it is placed.
            var textbox = new MapObjectTextBox { IsHitTestVisible = true, Text = "" };
            if (_fontSelection != null)
            {
                if (_fontSelection.FontFamilySelected != null)
                {
                    textbox.FontFamily = _fontSelection.FontFamilySelected;
                }
                textbox.FontSize = _fontSelection.FontSizeSelected;
                textbox.FontStyle = _fontSelection.FontStyleSelected;
                textbox.FontWeight = _fontSelection.FontWeightSelected;
                textbox.TextDecorations = _fontSelection.TextDecorationSelected;
            }
            readyForCreationInServer.DisplayXML = XamlHandling.SaveTextbox(textbox, readyForCreationInServer.DisplayXML);
            ColorSelection.SetControlColorOnNewObject(readyForCreationInServer);
            readyForCreationInServer.Name = "";
            readyForCreationInServer.Bounds = bounds;

            BoundsLocationOfTextObjects(readyForCreationInServer);

            return readyForCreationInServer;
        }

        /// <summary>
        /// Inserts an wanted object, and sends it to the server to be persisted.
        /// </summary>
        /// <param name="readyobjectwithtext">The element that has just been created that needs to be inserted on the map.</param>
        private void InsertObjectOnMap(VisualElement[] readyobjectwithtext)
        {
            InsertObjectOnMap(readyobjectwithtext, true);
        }

        /// <summary>
        /// Inserts an element on the map.
        /// </summary>
        /// <param name="readyobjectwithtext">An element which is ready to be added.</param>
        /// <param name="createOnServer">Try to create the element on the server if true.</param>
        private void InsertObjectOnMap(VisualElement[] readyobjectwithtext, bool createOnServer)
        {
            // InsertionHasCompleted below runs even when the input is null, empty or a duplicate,
            // so the toolbox always leaves insertion mode.
            if (readyobjectwithtext != null && readyobjectwithtext.Length > 0)
            {
                var objectElement = readyobjectwithtext[0];
                // Only the element at index 0 is checked. An element without an ID never counts as
                // already on the map.
                if (IsObjectAlreadyOnMap(objectElement) == false)
                {
                    var visualElements = new List<VisualElement>();

                    //Store all elements to create in a list.

                    //The first element is the actual element.
                    visualElements.Add(objectElement);

                    //Add the name of the element if the name is shown i.e ShowName equals true.
                    if (MapViewItem.ShowName && readyobjectwithtext.Length == 2)
                    {
                        var nameElement = readyobjectwithtext[1];
                        visualElements.Add(nameElement);
                    }

                    if (createOnServer)
                    {
                        // Only queued here as well. With createOnServer false, the
                        // elements are only added to the local display.
                        CreateObjectsOnServer(visualElements.ToArray());
                    }
                    else
                    {
                        HandleUIElement(visualElements.ToArray(), true, false, true);
                    }

                }
                else
                {
                    WpfMessageBox.Show(this, MapResources.Map_InsertionObjectAlreadyOnMap, MapResources.ElementSelector_Title);

                    if (_mapToolBox != null)
                    {
                        // After a duplicate, the toolbox switches back to selection mode.
                        _mapToolBox.SelectionButtonClick();
                    }
                }
            }

            if (_mapToolBox != null)
            {
                _mapToolBox.InsertionHasCompleted();
            }
        }

        /// <summary>
        /// Check if the given element is already visible on the map.
        /// </summary>
        /// <param name="visualElement">The element which should be examined.</param>
        /// <returns>true if it further is present in the drawing area.</returns>
        private bool IsObjectAlreadyOnMap(VisualElement visualElement)
        {
            // Lookup is by ID.ID in _controlsOnTheMap. An element whose ID or ID.ID is null
            // returns false.
            if (visualElement != null && visualElement.ID != null && visualElement.ID.ID != null && _controlsOnTheMap.ContainsKey(visualElement.ID.ID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the given visual element is related to something that is already visible on the map.
        /// </summary>
        /// <param name="visualElement">The element which should be examined.</param>
        /// <returns>true if it further is present in the drawing area.</returns>
        private bool IsRelatedObjectAlreadyOnMap(VisualElement visualElement)
        {
            if (visualElement != null && visualElement.RelationID != null)
            {
                // This compares against keys only, so the related object must be on the map under
                // the same ID string.
                foreach (var key in _controlsOnTheMap.Keys)
                {
                    if (key == visualElement.RelationID.ID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Check if the given visual element is already visible on the map.
        /// </summary>
        /// <param name="visualElement">The element which should be examined.</param>
        /// <returns>True if it further is present in the drawing area.</returns>
        private bool IsPTZPresetAlreadyOnMap(VisualElement visualElement)
        {
            // visualElement.RelationID must not be null; only existing elements whose Tag carries
            // a RelationID are compared. A match needs both the same camera relation and the same
            // name.
            foreach (var control in _controlsOnTheMap.Values)
            {
                if (control.Tag is VisualElement existingPTZPreset
                    && existingPTZPreset.RelationID != null
                    && visualElement.RelationID.ID == existingPTZPreset.RelationID.ID
                    && visualElement.Name == existingPTZPreset.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the name related to the given visual element's object is already visible on the map.
        /// </summary>
        /// <param name="relationID">The ID of the related object.</param>
        /// <returns>The name of the related object.</returns>
        internal VisualElement IsNameOnMap(TypeID relationID)
        {
            // Only MapContentControl children are searched, and the first text label related to
            // relationID is returned. relationID must not be null.
            foreach (var child in _canvasMap.Children)
            {
                var container = child as MapContentControl;
                if (container != null)
                {
                    var nameObject = container.Tag as VisualElement;
                    if (nameObject != null && nameObject.ID != null)
                    {
                        // The type is matched by comparing the Guid's string form with
                        // Constants.objectTypeText, so the constant must have that exact string
                        // form.
                        if (nameObject.ID.Type.ToString().Equals(Constants.objectTypeText) && nameObject.RelationID != null && nameObject.RelationID.ID != null && nameObject.RelationID.ID.Equals(relationID.ID))
                        {
                            return nameObject;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unregisters all events associating with this class.
        /// </summary>
        public void ShutDown()
        {
            // Unregister message receivers
            EnvironmentManager.Instance.UnRegisterReceiver(_alarmSelectedReceiver);
            // Receivers and event handlers are removed before the fields they use are set to null
            // below, so late messages don't reach a half-cleared control.
            EnvironmentManager.Instance.UnRegisterReceiver(_hotspotSelectedReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_hotspotHighlightReceiver);

            // Unregister events
            _commController.MapServerChangedEvent -= CommunicationController_MapServerChangedEvent;

            RemovedCommThreadsEventHandlers();
            PreviewMouseDown -= mapUserControl_PreviewMouseDown;

            // The server-down message is removed only if it was shown, and its id is reset.
            if (_hasServerDownMessageBeenShown)
            {
                _controllerManager.ClientMessageController.RemoveMessage(_eventServerUnResponsiveId);
                _eventServerUnResponsiveId = Guid.Empty;
                _hasServerDownMessageBeenShown = false;
            }

            CheckHotzoneDrawing();

            // Resize limits are recalculated only when leaving full screen, so the saved map info
            // reflects them.
            if (_workroom.WindowManager.WindowState == VideoOS.RemoteClient.Application.Controllers.WindowManager.WindowStates.FullScreen)
            {
                CalculateResizeLimits();
            }

            // Map info is saved and selections are undone while the canvas and tool references are
            // still set. They are cleared further down.
            SaveMapInfo(true, false);
            UndoSelections(true, false, Guid.Empty, false);

            if (_fontSelection != null)
            {
                _fontSelection.OnFontChanged -= fontSelection_OnFontChanged;
                _fontSelection = null;
            }

            if (_colorSelection != null)
            {
                _colorSelection.IsFillingColor = false;
                _colorSelection.IsPickingColor = false;
                _colorSelection = null;
            }

            if (_mapToolBox != null)
            {
                _mapToolBox.UnRegisterMapUserControl(this);
                _mapToolBox = null;
            }

            if (_objectSelector != null)
            {
                _objectSelector.UnRegisterMapUserControl(this);
                _objectSelector = null;
            }

            if (_mapOverview != null)
            {
                _mapOverview.UnRegisterMapUserControl(this);
                _mapOverview = null;
            }

            if (_statusVisualization != null)
            {
                // The status blink is reset to OK before the status tool is unregistered, so the
                // blink state isn't left set.
                SetMapStatusBlink(Constants.StatusStateOK);
                _statusVisualization.UnRegisterMapUserControl(this);
                _statusVisualization = null;
            }

            WindowManager winMgr = WindowManager.Instance;
            winMgr.UnRegisterMapUserControl(this);
            winMgr.Shutdown();
            winMgr = null;

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkspaceStateChanging -= WorkSpaceController_WorkspaceStateChanging;
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.ManualRecordingManager.ManualRecordingStatesChanged -= ManualRecordingManager_ManualRecordingStatesChanged;

            _canvasMap.SizeChanged -= _canvasMap_SizeChanged;

            _mapViewItem.OnViewSettingChanged -= MapViewItem_OnViewSettingChanged;
            VideoOS.RemoteClient.Application.Managers.HideMouseCursor.Instance.MouseVisibilityChanged -= MouseVisibilityChanged;

            // The flag is set only while the status detail windows close, so their close handling
            // can tell shutdown apart from a user closing them.
            _shutdownInProgress = true;

            // Shutdown windows
            foreach (IClosingStatusDetailsWindow window in _closingStatusDetailsWindows)
            {
                window.CloseWindow();
            }

            _closingStatusDetailsWindows.Clear();
            _closingStatusDetailsWindows = null;

            _shutdownInProgress = false;

            // Communication threads are stopped before the caches and map data are cleared.
            ShutdownCommThreads();

            // Clear map cache
            _mapCache.Clear();
            _requestCache.Clear();
            ClearAllMapData(null, false);

            // Clear variables
            Dispatcher.UnhandledException -= Dispatcher_UnhandledException;
            _hotZoneHandler = null;
            _zoomScaleTransform = null;
            _panTranslateTransform = null;
            // The transform group is emptied and frozen before it is released, and the canvas
            // render transform is frozen as well.
            _transformGroup.Children.Clear();
            _transformGroup.Freeze();
            _transformGroup = null;
            _canvasMap.RenderTransform.Freeze();
            _canvasMap.RenderTransform = null;
            _canvasMap = null;
            _mapContextMenus = null;
            _mapViewItem = null;
            _statusVisualizationTool = null;
            _clientLogger = null;

            _selectedResizeDotThumbControls = null;
            _hotZonesWithoutMap = null;
            _navigationsBack = null;
            _navigationsForward = null;
            _waitingElements = null;
            _waitingElementNames = null;
            _controlsOnTheMap = null;
            _mapCache = null;
            _requestCache = null;
            // This is reset so the plugins are retrieved again if the control is set up anew.
            _getPluginsRetrieved = false;

            _plugInItems = null;
            _fixedCameraPaths = null;
            _cultureInfoEnglish = null;
            _dpDescriptor = null;
        }
    }
}
