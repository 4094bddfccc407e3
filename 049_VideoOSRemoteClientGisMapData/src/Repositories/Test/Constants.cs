/*
 * Supplies fixed identifiers and freshly built sample map data for repository tests. Each of six
 * map factories assembles a GisMapData with its own layer array, a map settings viewport and zoom
 * range, one view point and, on every map except #5, a capability list. MapsData() and
 * MapsData(int) call these factories on every request, while _mapsData and _buildingData hold
 * objects built once during type initialization. The building, level and location helpers produce
 * the child data for map #4 and for location layers, stamping the caller's building or layer id
 * onto each item so results can be matched against the static id fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    using GisMapData = VideoOS.GisMapSharedData.DataContracts.Map.GisMapData;

    /// <summary>
    /// Static holder of test fixtures. The id fields are plain static fields, not readonly, so a
    /// test that reassigns one changes it for every later reader in the same process.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Constants
    {
        internal static Guid _viewId1 = new Guid("A0000000-0000-0000-0000-000000000001");

        /// <summary>
        /// Map ids differ only in their second group, which runs 1 to 6 in step with MakeMapData1
        /// to MakeMapData6 and with the index order used by MapsData.
        /// </summary>
        internal static Guid _mapId1 = new Guid("B0000000-0001-0000-0000-000000000000");
        internal static Guid _mapId2 = new Guid("B0000000-0002-0000-0000-000000000000");
        internal static Guid _mapId3 = new Guid("B0000000-0003-0000-0000-000000000000");
        internal static Guid _mapId4 = new Guid("B0000000-0004-0000-0000-000000000000");
        internal static Guid _mapId5 = new Guid("B0000000-0005-0000-0000-000000000000");
        internal static Guid _mapId6 = new Guid("B0000000-0006-0000-0000-000000000000");

        internal static Guid _mapSettingId1 = new Guid("BA000000-0001-0000-0000-000000000000");
        internal static Guid _mapSettingId2 = new Guid("BA000000-0002-0000-0000-000000000000");

        internal static Guid _mapSessionSettingId1 = new Guid("BB000000-0001-0000-0000-000000000000");
        internal static Guid _mapSessionSettingId2 = new Guid("BB000000-0002-0000-0000-000000000000");

        /// <summary>
        /// For most layer ids the first group ends in the map number and the second group is the
        /// layer's position, so _layerId3_4 is the fourth layer of map #3. _layerId1_7 and
        /// _layerId1_8 break this pattern, so go by the field name rather than the Guid text when
        /// locating a layer.
        /// </summary>
        internal static Guid _layerId1_1 = new Guid("C0000001-0001-0000-0000-000000000000");
        internal static Guid _layerId1_2 = new Guid("C0000001-0002-0000-0000-000000000000");
        internal static Guid _layerId1_3 = new Guid("C0000001-0003-0000-0000-000000000000");
        internal static Guid _layerId1_4 = new Guid("C0000001-0004-0000-0000-000000000000");
        internal static Guid _layerId1_5 = new Guid("C0000001-0005-0000-0000-000000000000");
        internal static Guid _layerId1_6 = new Guid("C0000001-0006-0000-0000-000000000000");
        internal static Guid _layerId1_7 = new Guid("C0000006-0001-0000-0000-000000000000");
        internal static Guid _layerId1_8 = new Guid("C0000006-0002-0000-0000-000000000000");

        internal static Guid _layerId2_1 = new Guid("C0000002-0001-0000-0000-000000000000");
        internal static Guid _layerId2_2 = new Guid("C0000002-0002-0000-0000-000000000000");

        internal static Guid _layerId3_1 = new Guid("C0000003-0001-0000-0000-000000000000");
        internal static Guid _layerId3_2 = new Guid("C0000003-0002-0000-0000-000000000000");
        internal static Guid _layerId3_3 = new Guid("C0000003-0003-0000-0000-000000000000");
        internal static Guid _layerId3_4 = new Guid("C0000003-0004-0000-0000-000000000000");
        internal static Guid _layerId3_5 = new Guid("C0000003-0005-0000-0000-000000000000");
        internal static Guid _layerId3_6 = new Guid("C0000003-0006-0000-0000-000000000000");

        internal static Guid _layerId4_1 = new Guid("C0000004-0001-0000-0000-000000000000");
        internal static Guid _layerId5_1 = new Guid("C0000005-0001-0000-0000-000000000000");
        internal static Guid _layerId5_2 = new Guid("C0000005-0002-0000-0000-000000000000");

        internal static Guid _layerSourceId1_1 = new Guid("E0000001-0001-0000-0000-000000000000");
        internal static Guid _layerSourceId1_2 = new Guid("E0000001-0002-0000-0000-000000000000");
        internal static Guid _layerSourceId1_3 = new Guid("E0000001-0003-0000-0000-000000000000");

        internal static Guid _layerSourceId2_1 = new Guid("E0000002-0001-0000-0000-000000000000");
        internal static Guid _layerSourceId2_2 = new Guid("E0000002-0002-0000-0000-000000000000");

        /// <summary>
        /// Each view zone id repeats its camera's number in the second group and counts zones from
        /// 0 in the third group; camera 3 has four zones (0000 to 0003), cameras 1 and 4 have one
        /// each.
        /// </summary>
        internal static Guid _camId1 = new Guid("D0000001-0001-0000-0000-000000000000");
        internal static Guid _camId2 = new Guid("D0000001-0002-0000-0000-000000000000");
        internal static Guid _camId3 = new Guid("D0000001-0003-0000-0000-000000000000");
        internal static Guid _camId4 = new Guid("D0000001-0004-0000-0000-000000000000");

        internal static Guid _cam1_viewZone1 = new Guid("DA000001-0001-0000-0000-000000000000");

        internal static Guid _cam2_viewZone1 = new Guid("DA000001-0002-0000-0000-000000000000");
        internal static Guid _cam2_viewZone2 = new Guid("DA000001-0002-0001-0000-000000000000");

        internal static Guid _cam3_viewZone1 = new Guid("DA000001-0003-0000-0000-000000000000");
        internal static Guid _cam3_viewZone2 = new Guid("DA000001-0003-0001-0000-000000000000");
        internal static Guid _cam3_viewZone3 = new Guid("DA000001-0003-0002-0000-000000000000");
        internal static Guid _cam3_viewZone4 = new Guid("DA000001-0003-0003-0000-000000000000");

        internal static Guid _cam4_viewZone1 = new Guid("DA000001-0004-0000-0000-000000000000");

        /// <summary>
        /// Input, microphone and output ids share camera 1's first two groups; the third group
        /// starts with 1 or 2 for the first or second device, and its last digit is 0, 1 or 2 for
        /// input, microphone or output.
        /// </summary>
        internal static Guid _inputId1 = new Guid("D0000001-0001-1000-0000-000000000000");
        internal static Guid _inputId2 = new Guid("D0000001-0001-2000-0000-000000000000");

        internal static Guid _microphoneId1 = new Guid("D0000001-0001-1001-0000-000000000000");
        internal static Guid _microphoneId2 = new Guid("D0000001-0001-2001-0000-000000000000");

        internal static Guid _outputId1 = new Guid("D0000001-0001-1002-0000-000000000000");
        internal static Guid _outputId2 = new Guid("D0000001-0001-2002-0000-000000000000");

        /// <summary>
        /// Assigned to the two items built by MakeLocationItems, whatever layer id the caller
        /// passes.
        /// </summary>
        internal static Guid _locationId1 = new Guid("D0000001-0005-0000-0000-000000000000");
        internal static Guid _locationId2 = new Guid("D0000002-0005-0000-0000-000000000000");

        /// <summary>
        /// Referenced as RepositoryId by the two image layers and the CAD layer of map #3, in that
        /// order.
        /// </summary>
        internal static Guid _repos3_1 = new Guid("FA000001-0001-0000-0000-000000000000");
        internal static Guid _repos3_2 = new Guid("FA000001-0002-0000-0000-000000000000");
        internal static Guid _repos3_3 = new Guid("FA000001-0003-0000-0000-000000000000");

        /// <summary>
        /// Building ids are used by MakeBuildingsData1 and level ids by MakeLevelItems.
        /// </summary>
        internal static Guid _buildingId1_1 = new Guid("FB000001-0004-0000-0000-000000000000");
        internal static Guid _buildingId1_2 = new Guid("FB000002-0004-0000-0000-000000000000");

        internal static Guid _levelId1_1 = new Guid("FC000001-0005-0000-0000-000000000000");
        internal static Guid _levelId1_2 = new Guid("FC000002-0005-0000-0000-000000000000");

        internal static Guid _deviceIconId = new Guid("C132C3B5-7947-4937-8518-3320F4F60BD2");

        internal static Guid _acUnitId1 = new Guid("4e42ccef-1a96-4fc9-934f-5d752ad3990f");
        internal static Guid _acUnitId2 = new Guid("5feaa6e6-e024-4aac-8fb9-dde5da07f313");
        internal static Guid _acSystemId = new Guid("f272b6cb-8909-55b5-aa5b-5008e1b72300");

        /// <summary>
        /// Static field initializers run in textual order, so this array sees the map and layer ids
        /// declared above it; moved above them, the maps would be built before those ids were
        /// assigned. The six objects are created once and shared by every reader, so a test that
        /// changes them affects later tests; use MapsData() for private copies.
        /// </summary>
        internal static GisMapData[] _mapsData = new GisMapData[]
        {
            MakeMapData1(),
            MakeMapData2(),
            MakeMapData3(),
            MakeMapData4(),
            MakeMapData5(),
            MakeMapData6()
        };

        /// <summary>
        /// Only map #4 has buildings, matching its single BuildingLayerData layer. Both buildings
        /// from MakeBuildingsData1 also carry _mapId4 as their MapId, so the key and the contents
        /// agree.
        /// </summary>
        internal static Dictionary<Guid,MapBuildingData[]> _buildingData = new Dictionary<Guid, MapBuildingData[]>()
        {
            {_mapId4, MakeBuildingsData1()},
        };

        /// <summary>
        /// Returns the same six maps as _mapsData, in the same order, without touching that shared
        /// field.
        /// </summary>
        internal static GisMapData[] MapsData()
        {
            // Each call runs all six factories again, so callers get new objects they can change
            // freely; two calls give equal data but distinct instances.
            return new GisMapData[]
            {
                MakeMapData1(),
                MakeMapData2(),
                MakeMapData3(),
                MakeMapData4(),
                MakeMapData5(),
                MakeMapData6(),
            };
        }

        /// <summary>
        /// Builds one map by zero-based position. For example, index 3 runs MakeMapData4 and yields
        /// the map with _mapId4, the only one with buildings.
        /// </summary>
        internal static GisMapData MapsData(int index)
        {
            switch (index)
            {
                case 0:
                    return MakeMapData1();
                case 1:
                    return MakeMapData2();
                case 2:
                    return MakeMapData3();
                case 3:
                    return MakeMapData4();
                case 4:
                    return MakeMapData5();
                case 5:
                    return MakeMapData6();
                default:
                    // Any index outside 0 to 5, negative ones included, is rejected here rather
                    // than returning null.
                    throw new ArgumentOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Map #1 carries seven item and background layers and two capabilities. Its map settings
        /// viewport spans about 0.0043 in X (12.378752562680308 minus 12.374434216967899) and about
        /// 0.0017 in Y; UpperLeft has the larger Y, so Y grows upward in these rectangles.
        /// </summary>
        internal static GisMapData MakeMapData1()
        {
            return new GisMapData
            {
                Id = _mapId1,
                Name = "Test map #1",
                Note = "This is a sample static map #1",
                Position = new Position { X = 0, Y = 0, Z = 0 },

                Layers = MakeLayers1(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                        },
                    ZoomMin = 1,
                    ZoomMax = 1000

                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // This view point viewport is shifted by 0.000000002 in X and Y from the
                        // settings viewport and sits at Z = 10, so it never compares equal to
                        // MapSettings.Viewport. It hides the view zone layer _layerId1_3.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434214967899, Y = 55.65766192043149, Z = 10},
                                LowerRight = new Position { X = 12.378752560680308, Y = 55.655982312577734, Z = 10}
                            },
                        Zoom = 25,
                        HiddenLayersIds = new[] {_layerId1_3},
                        Name = $"Default view point for map #1"
                    }
                },

                Capabilities = new[]
                {
                    new MapCapability
                        { Name = "Buildings", Generation = 0 },
                    new MapCapability
                        { Name = "name", Generation = 4 }
                }
            };
        }

        /// <summary>
        /// Every layer here has Order 0, so code that sorts by Order cannot rely on it to fix their
        /// sequence; only array position separates them.
        /// </summary>
        private static MapLayerData[] MakeLayers1()
        {
            return new MapLayerData[]
            {
                new OpenStreetMapLayerData
                {
                    // Of the seven layers, only this background layer sets Modifiers; the others
                    // keep the type's default.
                    Id = _layerId1_1,
                    Name = "Layer: Background 1.1 (OpenStreetMap)",
                    IsVisible = true,
                    Order = 0,
                    Modifiers = 1
                },
                new CameraItemsLayerData
                {
                    Id = _layerId1_2, Name = "Layer: Items 1.2 (Cameras)", IsVisible = true, Order = 0, IsCameraTitleVisible = false, IsCameraBackgroundDiskVisible = true
                },
                new ViewZoneItemsLayerData
                {
                    Id = _layerId1_3,
                    Name = "Layer: Items 1.3 (ViewZones)",
                    IsVisible = true,
                    Order = 0
                },
                new DrarivelLayerData
                {
                    Id = _layerId1_4,
                    Name = "Layer: Items 1.4 (DrarivelItemsMapLayer)",
                    IsVisible = true,
                    Order = 0
                },
                new InputItemsLayerData
                {
                    Id = _layerId1_5,
                    Name = "Layer: Items 1.5 (InputMapLayer)",
                    IsVisible = true,
                    Order = 0,
                    IsInputBackgroundDiskVisible = true,
                    IsInputTitleVisible = true
                },
                new MicrophoneItemsLayerData
                {
                    Id = _layerId1_6,
                    Name = "Layer: Items 1.6 (MicrophoneMapLayer)",
                    IsVisible = true,
                    Order = 0,
                    IsMicrophoneBackgroundDiskVisible = true,
                    IsMicrophoneTitleVisible = true
                },
                new OutputItemsLayerData
                {
                    Id = _layerId1_7,
                    Name = "Layer: Items 1.7 (OutputMapLayer)",
                    IsVisible = true,
                    Order = 0,
                    IsOutputBackgroundDiskVisible = true,
                    IsOutputTitleVisible = true
                }
            };
        }

        /// <summary>
        /// Map #2 has a shifted Position (20, 30, 40), a zoom range of 2 to 2000 and a single
        /// capability. Its view point uses exactly the settings viewport.
        /// </summary>
        private static GisMapData MakeMapData2()
        {
            return new GisMapData
            {
                Id = _mapId2,
                Name = "Test map #2",
                Note = "This is the second sample map (static)",
                Position = new Position { X = 20, Y = 30, Z = 40 },

                Layers = MakeLayers2(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                        },
                    ZoomMin = 2,
                    ZoomMax = 2000,
                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // Unlike map #1, this viewport matches MapSettings.Viewport value for
                        // value at Z = 0. The view point hides the background layer _layerId2_1
                        // and is the first with a Note.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                                LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                            },
                        Zoom = 22,
                        HiddenLayersIds = new[] {_layerId2_1},
                        Name = $"Default view point #2",
                        Note = "This is a view point."
                    }
                },

                Capabilities = new[]
                {
                    new MapCapability
                        { Name = "Buildings", Generation = 0 },
                }
            };
        }

        /// <summary>
        /// Two layers with distinct Order values 0 and 1; the camera layer shows titles but no
        /// background disk, the reverse of map #1's camera layer.
        /// </summary>
        private static MapLayerData[] MakeLayers2()
        {
            return new MapLayerData[]
            {
                new OpenStreetMapLayerData
                {
                    // No Modifiers value is set here, unlike the OpenStreetMap background on maps
                    // #1 and #6.
                    Id = _layerId2_1, Name = "Layer: Background 2.1", IsVisible = true, Order = 0
                },
                new CameraItemsLayerData
                {
                    Id = _layerId2_2,
                    Name = "Layer: Items 2.2",
                    IsVisible = true,
                    Order = 1,
                    IsCameraTitleVisible = true, 
                    IsCameraBackgroundDiskVisible = false
                }
            };
        }


        /// <summary>
        /// Map #3 is the one whose layers point at stored content via RepositoryId. Its view point
        /// hides nothing: HiddenLayersIds is an empty array, not absent.
        /// </summary>
        private static GisMapData MakeMapData3()
        {
            return new GisMapData
            {
                Id = _mapId3,
                Name = "Test map #3",
                Note = "This is the third sample map (static)",
                Position = new Position { X = 30, Y = 40, Z = 50 },

                Layers = MakeLayers3(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                        },
                    ZoomMin = 3,
                    ZoomMax = 3000
                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // Zoom 33 falls inside this map's ZoomMin 3 to ZoomMax 3000 range; the
                        // same viewport, zoom and name recur on maps #4 and #5.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                                LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                            },
                        Zoom = 33,
                        HiddenLayersIds = new Guid[] { },
                        Name = $"Default view point #3",
                        Note = "This is a view point."
                    }                       
                },

                Capabilities = new[]
                {
                    new MapCapability
                        { Name = "Buildings", Generation = 0 },
                }
            };
        }

        /// <summary>
        /// Six layers with Order running 0 to 5 in array order, so sorting by Order keeps this
        /// sequence.
        /// </summary>
        private static MapLayerData[] MakeLayers3()
        {
            return new MapLayerData[]
            {
                new BingMapLayerData
                {
                    // Both the Bing background and the second image layer set Modifiers = 1; the
                    // first image, CAD, camera and view zone layers do not.
                    Id = _layerId3_1, Name = "Layer: Background Bing 3.1", IsVisible = true, Order = 0, Modifiers = 1
                },
                new ImageLayerData
                {
                    Id = _layerId3_2, Name = "Layer: Image layer 3.2", Order = 1, RepositoryId = _repos3_1, IsVisible = true
                },
                new ImageLayerData
                {
                    Id = _layerId3_3, Name = "Layer: Image layer 3.3", Order = 2, RepositoryId = _repos3_2, IsVisible = true, Modifiers = 1
                },
                new CADLayerData
                {
                    Id = _layerId3_4, Name = "Layer: Cad layer 3.4", Order = 3, RepositoryId = _repos3_3, IsVisible = true
                }
                ,
                new CameraItemsLayerData
                {
                    Id = _layerId3_5,
                    Name = "Layer: Camera Items 3.5",
                    IsVisible = true,
                    Order = 4
                },
                new ViewZoneItemsLayerData
                {
                    Id = _layerId3_6,
                    Name = "Layer: Camera ViewZone 3.6",
                    Order = 5,
                    IsVisible = true
                }
            };
        }

        /// <summary>
        /// Map #4 differs from map #3 only in id, texts and layers: same Position, settings
        /// viewport and zoom range. Its view point reuses the name "Default view point #3", so view
        /// point names are not unique across maps and lookups should go by map id.
        /// </summary>
        private static GisMapData MakeMapData4()
        {
            return new GisMapData
            {
                Id = _mapId4,
                Name = "Test map #4",
                Note = "This is the forth sample map (static)",
                Position = new Position { X = 30, Y = 40, Z = 50 },

                Layers = MakeLayers4(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0 },
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0 }
                        },
                    ZoomMin = 3,
                    ZoomMax = 3000
                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // Identical to map #3's view point, including Zoom 33, the empty hidden
                        // list and the Note.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0 },
                                LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0 }
                            },
                        Zoom = 33,
                        HiddenLayersIds = new Guid[] { },
                        Name = $"Default view point #3",
                        Note = "This is a view point."
                    }
                },

                Capabilities = new[]
                {
                    new MapCapability
                        { Name = "Buildings", Generation = 0 }
                }
            };
        }

        /// <summary>
        /// One building layer with no item layers; the buildings themselves come from _buildingData
        /// or MakeBuildingsData1, keyed by _mapId4.
        /// </summary>
        private static MapLayerData[] MakeLayers4()
        {
            return new MapLayerData[]
            {
                new BuildingLayerData
                {
                    // Building layer ids follow the map-number pattern: first group ends in 4 for
                    // map #4.
                    Id = _layerId4_1, Name = "Layer: Building layer", IsVisible = true, Order = 0                   
                }
            };
        }

        /// <summary>
        /// Map #5 is the only map that sets no Capabilities, so that property keeps whatever
        /// default GisMapData gives it; tests on capability handling can use it as the case with
        /// none assigned.
        /// </summary>
        private static GisMapData MakeMapData5()
        {
            return new GisMapData
            {
                Id = _mapId5,
                Name = "Test map #5",
                Note = "This is the fifth sample map (static)",
                Position = new Position { X = 30, Y = 40, Z = 50 },

                Layers = MakeLayers5(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0 },
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0 }
                        },
                    ZoomMin = 3,
                    ZoomMax = 3000
                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // Same viewport, zoom, empty hidden list and name as maps #3 and #4.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0 },
                                LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0 }
                            },
                        Zoom = 33,
                        HiddenLayersIds = new Guid[] { },
                        Name = $"Default view point #3",
                        Note = "This is a view point."
                    }
                }
            };
        }

        /// <summary>
        /// A Bing background plus a location layer; pass _layerId5_2 to MakeLocationItems to get
        /// items that belong to this map.
        /// </summary>
        private static MapLayerData[] MakeLayers5()
        {
            return new MapLayerData[]
            {
                new BingMapLayerData
                {
                    // Modifiers = 1 here as on map #3's Bing layer.
                    Id = _layerId5_1, Name = "Layer: Background Bing 5.1", IsVisible = true, Order = 0, Modifiers = 1
                },
                new LocationItemsLayerData
                {
                    Id = _layerId5_2,
                    Name = "Layer: Location layer 5.2",
                    Order = 1,
                    IsVisible = true
                }
            };
        }

        /// <summary>
        /// Map #6 reuses the layer ids of map #1 for its background, DRARIVEL and output layers. A
        /// lookup by layer id alone can therefore match layers on both maps; pair it with the map
        /// id to tell them apart.
        /// </summary>
        private static GisMapData MakeMapData6()
        {
            // Shares map #1's Position and settings viewport but uses map #2's zoom range of 2 to
            // 2000, and adds the access control unit layer that no other map has.
            return new GisMapData
            {
                Id = _mapId6,
                Name = "Test map #6",
                Note = "This is a sample static map #6",
                Position = new Position { X = 0, Y = 0, Z = 0 },

                Layers = MakeLayers6(),
                MapSettings = new MapSettingsData
                {
                    Viewport =
                        new Rectangle
                        {
                            UpperLeft = new Position { X = 12.374434216967899, Y = 55.65766192243149, Z = 0},
                            LowerRight = new Position { X = 12.378752562680308, Y = 55.655982314577734, Z = 0}
                        },
                    ZoomMin = 2,
                    ZoomMax = 2000
                },
                MapViewPoints = new[]
                {
                    new MapViewPointData
                    {
                        // Same shifted viewport and Z = 10 as map #1's view point, but Zoom 28 and
                        // the DRARIVEL layer hidden instead of the view zone layer.
                        Viewport =
                            new Rectangle
                            {
                                UpperLeft = new Position { X = 12.374434214967899, Y = 55.65766192043149, Z = 10},
                                LowerRight = new Position { X = 12.378752560680308, Y = 55.655982312577734, Z = 10}
                            },
                        Zoom = 28,
                        HiddenLayersIds = new[] {_layerId1_4},
                        Name = $"Default view point for map #6"
                    }
                },

                Capabilities = new[]
                {
                    new MapCapability
                        { Name = "Buildings", Generation = 0 },
                    new MapCapability
                        { Name = "name", Generation = 4 }
                }
            };
        }

        /// <summary>
        /// Layers 1.1, 1.4 and 1.7 repeat map #1's ids, names and settings value for value; only
        /// _layerId1_8 is new. As on map #1, all Order values are 0.
        /// </summary>
        private static MapLayerData[] MakeLayers6()
        {
            return new MapLayerData[]
            {
                new OpenStreetMapLayerData
                {
                    // Same id as map #1's background layer, so removing or updating by this id
                    // alone can reach either map.
                    Id = _layerId1_1,
                    Name = "Layer: Background 1.1 (OpenStreetMap)",
                    IsVisible = true,
                    Order = 0,
                    Modifiers = 1
                },
                new DrarivelLayerData
                {
                    Id = _layerId1_4,
                    Name = "Layer: Items 1.4 (DrarivelItemsMapLayer)",
                    IsVisible = true,
                    Order = 0
                },
                new OutputItemsLayerData
                {
                    Id = _layerId1_7,
                    Name = "Layer: Items 1.7 (OutputMapLayer)",
                    IsVisible = true,
                    Order = 0,
                    IsOutputBackgroundDiskVisible = true,
                    IsOutputTitleVisible = true
                },
                new AccessControlUnitLayerData
                {
                    Id = _layerId1_8,
                    Name = "Layer: Items 1.8 (AccessControlUnitMapLayer)",
                    IsVisible = true,
                    Order = 0,
                    IsACUnitBackgroundDiskVisible = true,
                    IsACUnitTitleVisible = true
                }
            };
        }

        /// <summary>
        /// Two buildings for map #4. Each outline is a closed ring of five points whose last point
        /// repeats the first, giving four corners; the warehouse ring is an axis-aligned rectangle
        /// from X 12.3746679416513 to 12.3790995014558 and Y 55.6505436389059 to 55.6522292661498.
        /// </summary>
        public static MapBuildingData[] MakeBuildingsData1()
        {
            return new[]
            {
                new MapBuildingData
                {
                    // The head office comes first in the array but has Order 1 while the warehouse
                    // has Order 0, so sorting by Order reverses the array order.
                    Id = _buildingId1_1,
                    MapId = _mapId4,
                    Name = "Building: Head office building",
                    Outline = new Polygon
                    {
                        OuterRing = new[]
                        {
                            new Position2D { X = 12.375149443447, Y = 55.6567188988302 },
                            new Position2D { X = 12.3770681184523, Y = 55.6575343643936 },
                            new Position2D { X = 12.377640524962, Y = 55.6570882021662 },
                            new Position2D { X = 12.375736204863, Y = 55.6562818386666 },
                            new Position2D { X = 12.375149443447, Y = 55.6567188988302 }
                        }
                    },
                    DefaultLevelId = Guid.Empty,
                    Order = 1
                },

                new MapBuildingData
                {
                    Id = _buildingId1_2,
                    MapId = _mapId4,
                    Name = "Building: Sample warehouse",
                    Outline = new Polygon
                    {
                        OuterRing = new[]
                        {
                            new Position2D { X = 12.3790995014558, Y = 55.6522292661498 },
                            new Position2D { X = 12.3790995014558, Y = 55.6505436389059 },
                            new Position2D { X = 12.3746679416513, Y = 55.6505436389059 },
                            new Position2D { X = 12.3746679416513, Y = 55.6522292661498 },
                            new Position2D { X = 12.3790995014558, Y = 55.6522292661498 }
                        }
                    },
                    DefaultLevelId = Guid.Empty,
                    Order = 0
                }
            };
        }

        /// <summary>
        /// Builds two empty levels for any building id passed in. The level ids are fixed, so
        /// calling this for two different buildings yields levels with the same ids that differ
        /// only in BuildingId.
        /// </summary>
        internal static MapLevelData[] MakeLevelItems(Guid buildingId)
        {
            return new MapLevelData[]
            {
                new MapLevelData
                {
                    // Orders 0 and 1 follow array order; MapItems is set to an empty array rather
                    // than left unset.
                    Id = _levelId1_1,
                    BuildingId = buildingId,
                    Name = "Level 1",
                    Note = "Level 1 Note",
                    MapItems = new BuildingMapItemData[] {},
                    Order = 0
                },
                new MapLevelData
                {
                    Id = _levelId1_2,
                    BuildingId = buildingId,
                    Name = "Level 2",
                    Note = "Level 2 Note",
                    MapItems = new BuildingMapItemData[] {},
                    Order = 1
                }
            };
        }

        /// <summary>
        /// Builds two location items on the given layer. The item ids are fixed but IconId comes
        /// from Guid.NewGuid on each call, so results of two calls never compare equal in full;
        /// tests should ignore IconId or read it back.
        /// </summary>
        internal static LocationMapItemData[] MakeLocationItems(Guid layerId)
        {
            return new LocationMapItemData[]
            {
                new LocationMapItemData
                {
                    // Location 1 sits exactly on the first outline vertex of the head office
                    // building; location 2 sits on its fourth vertex (12.375736204863,
                    // 55.6562818386666) but with Z = 1.000002 instead of 0.
                    Id = _locationId1,
                    Name = "Location 1",
                    IconId = Guid.NewGuid(),
                    LayerId = layerId,
                    Note = "Location 1 note",
                    Position = new Position {X = 12.375149443447, Y = 55.6567188988302, Z = 0}
                },

                new LocationMapItemData
                {
                    Id = _locationId2,
                    Name = "Location 2",
                    IconId = Guid.NewGuid(),
                    LayerId = layerId,
                    Note = "Location 2 note",
                    Position = new Position
                    {
                        X = 12.375736204863,
                        Y = 55.6562818386666,
                        Z = 1.000002
                    }
                }
            };
        }
    }
}
