using System;
using System.Collections.Generic;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Common
{
    /// <summary>
    /// Provides category IDs and their user friendly names for search filtering
    /// </summary>
    public static class Categories
    {
        /// <summary>
        /// Gets the localized value string for a given category.
        /// </summary>
        /// <param name="categoryId">Category ID</param>
        /// <returns>Localized category name as string.</returns>
        public static string GetValue(Guid categoryId)
        { 
            // The lookup table is filled once, when the type is first used. Each display name is
            // the resource string read at that moment, so a later change of UI culture does not
            // change what this returns.
            try
            {
                // The table is built after the People, Vehicles and Location fields, because
                // static initializers run in the order they are written. If it were declared above
                // them, all three keys would still be Guid.Empty, the duplicate keys would throw,
                // and the whole type would fail to initialize.
                return CategoryStrings[categoryId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown ID, including Guid.Empty, is reported as InvalidOperationException.
                // The original KeyNotFoundException is kept as the inner exception, so callers
                // only need to catch one exception type for every lookup class here.
                throw new InvalidOperationException("No category found for the ID", ex);
            }
        }

        /// <summary>
        /// People category Guid.
        /// </summary>
        public static readonly Guid People = new Guid("7C4765C6-BD67-45A1-9E0B-84313207379C");


        /// <summary>
        /// Vehicles category Guid.
        /// </summary>
        public static readonly Guid Vehicles = new Guid("DE799EAA-7564-4882-8E86-B0FA85919559");

        /// <summary>
        /// Location category Guid.
        /// </summary>
        public static readonly Guid Location = new Guid("4E22B171-B878-4751-8184-DD87B2DD65F1");

        // Private members
        private static IReadOnlyDictionary<Guid, string> CategoryStrings = new Dictionary<Guid, string>()
        {
            {People, Strings.PeopleSearchCategoryName},
            {Vehicles, Strings.VehiclesSearchCategoryName},
            {Location, Strings.LocationSearchCategoryName}
        };
    }

    /// <summary>
    /// Provides face's IDs and its user friendly names in euqal search filtering
    /// </summary>
    public static class Faces
    {
        /// <summary>
        /// Gets the localized value string for euqal search fields.
        /// </summary>
        /// <returns>Localized category name as string.</returns>
        public static string GetValue()
        {
            // This takes no argument and always looks up Face, which this class itself puts in the
            // table, so it has no not-found branch. Faces.Face is a different Guid from
            // Filters.Face, so each one is only valid in its own class.
            return FaceStrings[Face];
        }

        /// <summary>
        /// Face category Guid.
        /// </summary>
        public static readonly Guid Face = new Guid("E7D7F6BE-2A1B-4844-87F8-23BEC0DD09A7");

        // Private members
        private static IReadOnlyDictionary<Guid, string> FaceStrings = new Dictionary<Guid, string>()
        {
            {Face,  Strings.FaceSearchFilterItem},
        };
    }

    /// <summary>
    /// Provides filter IDs their localized names for search filtering.
    /// </summary>
    public static class Filters
    {
        /// <summary>
        /// Gets the localized value string for a given filter.
        /// </summary>
        /// <param name="filterId">Filter ID</param>
        /// <returns>Localized filter name as string.</returns>
        public static string GetValue(Guid filterId)
        {
            // The table depends on every filter Guid above it being set first. Static initializers
            // run in the order they are written, so a new filter field must be declared above
            // FilterStrings. If it is declared below, its key is still Guid.Empty when the table
            // is built.
            try
            {
                // Guids written with or without braces parse to the same value, so the mixed
                // styles above do not affect lookups. Passing Faces.Face here finds nothing,
                // because the Face key in this table is a different Guid.
                return FilterStrings[filterId];
            }
            catch (KeyNotFoundException ex)
            {
                // A missing filter ID becomes InvalidOperationException, with the
                // KeyNotFoundException kept as the inner exception. This is the same contract as
                // every other GetValue here.
                throw new InvalidOperationException("No filter found for the ID", ex);
            }
        }

        /// <summary>
        /// Age filter Guid
        /// </summary>
        public static readonly Guid Age = new Guid("59FE8653-4335-497B-8BF2-490867DD6973");

        /// <summary>
        /// Height filter Guid
        /// </summary>
        public static readonly Guid Height = new Guid("ECDCB7FF-0A4B-4B4C-9272-A2FD23639070");
        
        /// <summary>
        /// Gender filter Guid
        /// </summary>
        public static readonly Guid Gender = new Guid("C592F9F6-4CE7-4CEE-B7C3-FC18B58E8B36");
        
        /// <summary>
        /// ClothingTopCategory filter Guid
        /// </summary>
        public static readonly Guid ClothingTopCategory = new Guid("58687AEB-A7A3-4BE9-8D9B-59467E1B0543");
        
        /// <summary>
        /// ClothingTopGrain filter Guid
        /// </summary>
        public static readonly Guid ClothingTopGrain = new Guid("C558996C-BD40-4F7E-B22D-9067DB61AEAF");
        
        /// <summary>
        /// ClothingTopColor filter Guid
        /// </summary>
        public static readonly Guid ClothingTopColor = new Guid("BD42A66B-FF5E-4951-AAEC-6299C1D6381A");
        
        /// <summary>
        /// ClothingTopStyle filter Guid
        /// </summary>
        public static readonly Guid ClothingTopStyle = new Guid("8D8404A4-4C7F-4C30-B52E-3C2A0194B3FE");
        
        /// <summary>
        /// ClothingBottomCategory filter Guid
        /// </summary>
        public static readonly Guid ClothingBottomCategory = new Guid("844774F8-76BB-404F-A8B8-7A0EAFF51FB6");
        
        /// <summary>
        /// ClothingBottomGrain filter Guid
        /// </summary>
        public static readonly Guid ClothingBottomGrain = new Guid("6BC1B79B-D799-4B71-9C23-B80F512875B5");
        
        /// <summary>
        /// ClothingBottomColor filter Guid
        /// </summary>
        public static readonly Guid ClothingBottomColor = new Guid("103A47C0-A405-4F5E-A1A0-CE50A59E35DB");
        
        /// <summary> 
        /// ClothingBottomStyle filter Guid
        /// </summary>
        public static readonly Guid ClothingBottomStyle = new Guid("1D7664E0-F67A-4DD5-A70F-62362896397B");
        
        /// <summary>
        /// Bag filter Guid
        /// </summary>
        public static readonly Guid Bag = new Guid("{135659D7-1934-4249-B6CA-D9AA2E3428C2}");
        
        /// <summary>
        /// BagCategory filter Guid
        /// </summary>
        public static readonly Guid BagCategory = new Guid("ECFA5207-34B1-4588-A037-4AA6885AFF2E");
        
        /// <summary>
        /// BagColor filter Guid
        /// </summary>
        public static readonly Guid BagColor = new Guid("A1F57724-941A-46DD-8773-CD8B79B6254E");
        
        /// <summary>
        /// HairLength filter Guid
        /// </summary>
        public static readonly Guid HairLength = new Guid("3367DAFC-A27E-4F73-BB51-B1E586A2FE9F");
        
        /// <summary>
        /// HairColor filter Guid
        /// </summary>
        public static readonly Guid HairColor = new Guid("FC7FA276-DD38-4456-AD3B-B87F76356757");
        
        /// <summary>
        /// Face filter Guid
        /// </summary>
        public static readonly Guid Face = new Guid("4C6AEECB-D705-44BF-8BEA-2D866FBD3BA8");
        
        /// <summary>
        /// Beard filter Guid
        /// </summary>
        public static readonly Guid Beard = new Guid("{5082F29A-92E0-4DA2-B2A8-70511A7F11D9}");
        
        /// <summary>
        /// Mustache filter Guid
        /// </summary>
        public static readonly Guid Mustache = new Guid("{9A3D4D02-02B4-4DEB-9808-E0FE1D18D70F}");
        
        /// <summary>
        /// Sideburn filter Guid
        /// </summary>
        public static readonly Guid Sideburn = new Guid("{0780514A-C1AE-497F-B2BC-A54CE72FF067}");
        
        /// <summary>
        /// Glasses filter Guid
        /// </summary>
        public static readonly Guid Glasses = new Guid("{E3F21D4C-84AE-44E1-80BE-0552FD254449}");
        
        /// <summary>
        /// Gloves filter Guid
        /// </summary>
        public static readonly Guid Gloves = new Guid("{68A2F1BF-3954-4638-8A47-FA05B7A053D1}");
        
        /// <summary>
        /// GlovesColor filter Guid
        /// </summary>
        public static readonly Guid GlovesColor = new Guid("{BF1F0B6C-CE06-428A-A9E7-69DBEBBF4F3A}");
        
        /// <summary>
        /// Hat filter Guid
        /// </summary>
        public static readonly Guid Hat = new Guid("{EA408F87-BE05-45E7-838D-1798C30352E2}");
        
        /// <summary>
        /// HatColor filter Guid
        /// </summary>
        public static readonly Guid HatColor = new Guid("{4C345605-021F-47C6-AAF8-B76612541C9C}");
        
        /// <summary>
        /// Helmet filter Guid
        /// </summary>
        public static readonly Guid Helmet = new Guid("{1503C856-3172-450B-AF16-D3A260ECE8E3}");
        
        /// <summary>
        /// HelmetColor filter Guid
        /// </summary>
        public static readonly Guid HelmetColor = new Guid("{1A692927-1179-4213-8C2C-29BB9D66C1F3}");
        
        /// <summary>
        /// Mask filter Guid
        /// </summary>
        public static readonly Guid Mask = new Guid("{086DB922-ED67-4AEA-9F28-18EA90720AAB}");
        
        /// <summary>
        /// MaskColor filter Guid
        /// </summary>
        public static readonly Guid MaskColor = new Guid("{6091A365-B25D-4350-B8DE-88A2BF5AFD6C}");
        
        /// <summary>
        /// Scarf filter Guid
        /// </summary>
        public static readonly Guid Scarf = new Guid("{1A78575F-639A-456D-A11E-84D1E8D33A24}");
        
        /// <summary>
        /// ScarfColor filter Guid
        /// </summary>
        public static readonly Guid ScarfColor = new Guid("{F5E210A8-1CE3-4C79-A249-B1E131AB1A74}");
        
        /// <summary>
        /// ShoesCategory filter Guid
        /// </summary>
        public static readonly Guid ShoesCategory = new Guid("{0704C12E-74E7-48BF-8F1A-AE4B57B643C3}");
        
        /// <summary>
        /// ShoesColor filter Guid
        /// </summary>
        public static readonly Guid ShoesColor = new Guid("{0BF6FCAD-60CC-41F8-9067-0D03DA84ACB7}");
        
        /// <summary>
        /// VehicleColor filter Guid
        /// </summary>
        public static readonly Guid VehicleColor = new Guid("2D812F0D-ED3E-4553-B3FA-642BDC95D886");
        
        /// <summary>
        /// LicensePlate filter Guid
        /// </summary>
        public static readonly Guid LicensePlate = new Guid("489A1205-5119-40B7-B1BA-C9A3F6DC2E92");
        
        /// <summary>
        /// VehicleType filter Guid
        /// </summary>
        public static readonly Guid VehicleType = new Guid("E07EF69F-F064-48FA-B2EA-2C0C6F1F19FC");
        
        /// <summary>
        /// VehicleModel filter Guid
        /// </summary>
        public static readonly Guid VehicleModel = new Guid("39A4FE74-D2F7-4DA6-AEFC-68D4B3517A22");
        
        /// <summary>
        /// VehicleBrand filter Guid
        /// </summary>
        public static readonly Guid VehicleBrand = new Guid("{ABF9A511-DECA-44D8-BD1C-2C8ACA544B39}");
        
        /// <summary>
        /// LicensePlateCountryCode filter Guid
        /// </summary>
        public static readonly Guid LicensePlateCountryCode = new Guid("{8570EEBF-0E5D-483F-97AC-00E577A8F434}");
        
        /// <summary>
        /// LicensePlateIssuingEntity filter Guid
        /// </summary>
        public static readonly Guid LicensePlateIssuingEntity = new Guid("{61FBB9BF-A652-4E5B-B98D-201B7A1805A5}");
        
        /// <summary>
        /// LicensePlateType filter Guid
        /// </summary>
        public static readonly Guid LicensePlateType = new Guid("{CF04872F-24FC-46F8-A51F-64D5BB5C6557}");
        
        /// <summary>
        /// Speed filter Guid.
        /// </summary>
        public static readonly Guid Speed = new Guid("621FEB37-B0A1-4C63-9F0A-E78B1AC1966D");

        /// <summary>
        /// GeoCoordinates filter Guid
        /// </summary>
        public static readonly Guid GeoCoordinates = new Guid("97B0BD8A-719D-4235-959A-76B7CB8FFAE2");

        // Private members 
        private static IReadOnlyDictionary<Guid, string> FilterStrings = new Dictionary<Guid, string>()
        {
            {Age, VideoOS.Platform.Resources.Strings.PersonAgeSearchFilter_Name_WithoutUnit},
            {Height, Strings.HeightSearchFilterName},
            {Gender, VideoOS.Platform.Resources.Strings.PersonGenderSearchFilter_Name},
            {ClothingTopCategory, Strings.TopTypeSearchFilterName},
            {ClothingTopGrain, Strings.TopGrainSearchFilterName},
            {ClothingTopColor, Strings.TopColorSearchFilterName},
            {ClothingTopStyle, Strings.TopStyleSearchFilterName},
            {ClothingBottomCategory, Strings.BottomTypeSearchFilterName},
            {ClothingBottomGrain, Strings.BottomGrainSearchFilterName},
            {ClothingBottomColor, Strings.BottomColorSearchFilterName},
            {ClothingBottomStyle, Strings.BottomStyleSearchFilterName},
            {Bag, Strings.BagFilterName},
            {BagCategory, Strings.BagCategorySearchFilterName},
            {BagColor, Strings.BagColorSearchFilterName},
            {HairLength, Strings.HairLengthSearchFilterName},
            {HairColor, Strings.HairColorSearchFilterName},
            {Face, Strings.FaceSearchFilterName},
            {Beard, Strings.BeardFilterName},
            {Mustache, Strings.MustacheFilterName},
            {Sideburn, Strings.SideburnFilterName},
            {Glasses, Strings.GlassesFilterName},
            {Gloves, Strings.GlovesFilterName},
            {GlovesColor, Strings.GlovesColorFilterName},
            {Hat, Strings.HatFilterName},
            {HatColor, Strings.HatColorFilterName},
            {Helmet, Strings.HelmetFilterName},
            {HelmetColor, Strings.HelmetColorFilterName},
            {Mask, Strings.MaskFilterName},
            {MaskColor, Strings.MaskColorFilterName},
            {Scarf, Strings.ScarfFilterName},
            {ScarfColor, Strings.ScarfColorFilterName},
            {ShoesCategory, Strings.ShoesCategoryFilterName},
            {ShoesColor, Strings.ShoesColorFilterName},
            {VehicleColor, VideoOS.Platform.Resources.Strings.VehicleColorSearchFilter_Name},    
            {LicensePlate, Platform.Resources.Strings.VehicleLicensePlateSearchFilter_Name},
            {VehicleType, VideoOS.MetadataSearch.Common.Resources.Strings.VehicleTypeSearchFilterName},
            {VehicleModel, VideoOS.MetadataSearch.Common.Resources.Strings.VehicleModelFilterName},
            {VehicleBrand, Strings.VehicleBrandFilterName},
            {LicensePlateCountryCode, Strings.LicensePlateCountryCodeFilterName},
            {LicensePlateIssuingEntity, Strings.LicensePlateIssuingEntityFilterName},
            {LicensePlateType, Strings.LicensePlateTypeFilterName},
            {Speed, Strings.VehicleSpeedSearchFilterName},
            {GeoCoordinates, Strings.GeoCoordinatesFilterName}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in bag filtering
    /// </summary>
    public class BagCategories
    {
        /// <summary>
        /// Gets the localized value string for a given bag category.
        /// </summary>
        /// <param name="bagCategoryId">Bag category type ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid bagCategoryId)
        { 
            // Only the Guid fields are keys in this table. The plain text constants below are
            // never looked up here, so passing a Guid built from one of those strings throws.
            try
            {
                // SingleShoulderBag, Backpack and Other are declared before BagCategoryStrings, so
                // their values are set when the table is built in written order.
                return BagCategoryStrings[bagCategoryId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown bag category ID, or the Other Guid of a different class, throws
                // InvalidOperationException.
                throw new InvalidOperationException("No bag category type found for the ID", ex);
            }
        }

        /// <summary>
        /// SingleShoulderBag category type Guid.
        /// </summary>
        public static readonly Guid SingleShoulderBag = new Guid("{C41A881A-A4B6-4122-85ED-A5612B669DCA}");
        /// <summary>
        /// Backpack category type Guid.
        /// </summary>
        public static readonly Guid Backpack = new Guid("{C11F8F7A-A8D3-4834-9691-EF25A7ACCBC7}");
        /// <summary>
        /// Other category type Guid.
        /// </summary>
        public static readonly Guid Other = new Guid("{686EFF47-7065-40E4-BA0C-DA23B8C50B9D}");
        /// <summary>
        /// The Single Shoulder Bag bag, for OI backcompatibility
        /// </summary>
        public const string BagCategorySingleShoulderBag = "SingleShoulderBag";
        /// <summary>
        /// The backpack bag, for OI backcompatibility
        /// </summary>
        public const string BagCategoryBackpack = "Backpack";
        /// <summary>
        /// other bag, for OI backwardcompatibility
        /// </summary>
        public const string BagCategoryOther = "Other";

        // Private members
        private static IReadOnlyDictionary<Guid, string> BagCategoryStrings = new Dictionary<Guid, string>()
        {
            {SingleShoulderBag, Strings.SingleShoulderBagSearchFilterItem},
            {Backpack,  Strings.BackpackSearchFilterItem},
            {Other,  Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in bottom filtering
    /// </summary>
    public class ClothingBottomCategories
    {
        /// <summary>
        /// Gets the localized value string for a given bottom category type.
        /// </summary>
        /// <param name="bottomCategoryId">Bottom category type ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid bottomCategoryId)
        { 
            // Each Other Guid in this file is unique to its own class, even though they all show
            // the same localized Other text. The lookup has to use ClothingBottomCategories.Other.
            try
            {
                // The four bottom category Guids are declared above the table, so they are already
                // set when it is built.
                return BottomCategoryStrings[bottomCategoryId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown bottom category ID throws InvalidOperationException, with the
                // KeyNotFoundException kept as the inner exception.
                throw new InvalidOperationException("No bottom category type found for the ID", ex);
            }
        }

        /// <summary>
        /// Trousers bottom category type Guid.
        /// </summary>
        public static readonly Guid Trousers = new Guid("18A0D9FE-D97A-4E3E-9B33-21F8636B2F36");
        /// <summary>
        /// Shorts bottom category type Guid.
        /// </summary>
        public static readonly Guid Shorts = new Guid("B9C99B54-DBCE-460E-ABCC-AC0A78C6CA42");
        /// <summary>
        /// Skirt bottom category type Guid.
        /// </summary>
        public static readonly Guid Skirt = new Guid("130F582C-D713-4280-B50C-C09BC3F0F5FA");
        /// <summary>
        /// other bottom category type Guid.
        /// </summary>
        public static readonly Guid Other = new Guid("BE808C69-1BD0-452B-A8C5-D8EC28B47DD7");
        /// <summary>
        /// The trouser string, for OI backcompatibility
        /// </summary>
        public const string BottomCategoryTrousers = "Trousers";
        /// <summary>
        /// The shorts, for OI backcompatibility
        /// </summary>
        public const string BottomCategoryShorts = "Shorts";
        /// <summary>
        /// The skirt, for OI backcompatibility
        /// </summary>
        public const string BottomCategorySkirt = "Skirt";
        /// <summary>
        /// Other, for OI backwardcompatibility
        /// </summary>
        public const string BottomCategoryOther = "Other";

        // Private members
        private static IReadOnlyDictionary<Guid, string> BottomCategoryStrings = new Dictionary<Guid, string>()
        {
            {Trousers, Strings.TrousersSearchFilterItem},
            {Shorts, Strings.ShortsSearchFilterItem },
            {Skirt, Strings.SkirtSearchFilterItem},
            {Other, Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in bottom filtering
    /// </summary>
    public class ClothingBottomGrains  
    {
        /// <summary>
        /// Gets the localized value string for a given grain.
        /// </summary>
        /// <param name="bottomGrainId">Bottom grain ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid bottomGrainId)
        {
            // Top and bottom grains share display strings but have separate Guids. A
            // ClothingTopGrains ID passed here is not found.
            try
            {
                // The grain Guids are declared above GrainStrings, which keeps them set when the
                // table is built in written order.
                return GrainStrings[bottomGrainId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown bottom grain ID throws InvalidOperationException.
                throw new InvalidOperationException("No bottom grain found for the ID", ex);
            }
        } 

        /// <summary>
        /// Stria clothing bottom grain Guid.
        /// </summary>
        public static readonly Guid Stria = new Guid("C5076004-7458-48E5-B683-262FCCD5D948");
        /// <summary>
        /// Plaid clothing bottom grain Guid.
        /// </summary>
        public static readonly Guid Plaid = new Guid("3512B9CC-4421-498E-B625-09E9C1607A02");
        /// <summary>
        /// Pure clothing bottom grain Guid.
        /// </summary>
        public static readonly Guid PureColour = new Guid("2E5412B7-D324-4677-AFA8-065D88CEFFD6");
        /// <summary>
        /// Decal clothing bottom grain Guid.
        /// </summary>
        public static readonly Guid Decal = new Guid("CAA998F0-2067-47CC-A417-8FECA6382009");
        /// <summary>
        /// Other clothing bottom grain Guid.
        /// </summary>
        public static readonly Guid Other = new Guid("C9B318EB-B522-4781-8C71-DD9707597617");
        
        // Private members
        private static IReadOnlyDictionary<Guid, string> GrainStrings = new Dictionary<Guid, string>()
        {
            {Stria, Strings.StriaSearchFilterItem},
            {Plaid, Strings.PlaidSearchFilterItem },
            {PureColour, Strings.PureColourSearchFilterItem},
            {Decal, Strings.DecalSearchFilterItem},
            {Other, Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in bottom filtering
    /// </summary>
    public class ClothingBottomStyles
    {
        /// <summary>
        /// the FormalPants style value, for OI backcompability
        /// </summary>
        public const string BottomStyleFormalPants = "FornalPants";
        /// <summary>
        /// the Jeans style value, for OI backcompability
        /// </summary>
        public const string BottomStyleJeans = "Jeans";
        /// <summary>
        /// the Other style value, for OI backwardcompability
        /// </summary>
        public const string BottomStyleOther = "Other";

        /// <summary>
        /// Gets the localized value string for a given bottom style.
        /// </summary>
        /// <param name="bottomStyleId">bottom style ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid bottomStyleId)
        {
            // In this class GetValue comes before the Guid fields. That placement does not matter.
            // What matters is that BottomStyleStrings stays below FormalPants, Jeans and Other.
            try
            {
                // Only the three style Guids are keys here. The text constants above are separate
                // values that this method never uses.
                return BottomStyleStrings[bottomStyleId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown bottom style ID throws InvalidOperationException, with the
                // KeyNotFoundException kept as the inner exception.
                throw new InvalidOperationException("No bottom style type found for the ID", ex);
            }
        }

        /// <summary>
        /// Formal pants style guid
        /// </summary>
        public static readonly Guid FormalPants = new Guid("{C7CBACAF-656A-42D7-A0CC-70CC4E603520}");

        /// <summary>
        /// Jeans style guid
        /// </summary>
        public static readonly Guid Jeans = new Guid("{3252F69A-1CC6-43D3-B205-A09571ED5C0A}");

        /// <summary>
        /// Other guid
        /// </summary>
        public static readonly Guid Other = new Guid("{1A68A47F-C8CB-4901-A756-8F4C8DEB7175}");

        // Private members
        private static IReadOnlyDictionary<Guid, string> BottomStyleStrings = new Dictionary<Guid, string>()
        {
            {FormalPants, Strings.FormalPantsSearchFilterItem},
            {Jeans,  Strings.JeansSearchFilterItem },
            {Other,  Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides grain IDs and their user friendly names
    /// </summary>
    public class ClothingGrains
    {
        /// <summary>
        /// Stria, for OI backcompability
        /// </summary>
        public const string GrainStria = "Stria";
        /// <summary>
        /// Plaid, for OI backcompability
        /// </summary>
        public const string GrainPlaid = "Plaid";
        /// <summary>
        /// PureColour, for OI backcompability
        /// </summary>
        public const string GrainPureColour = "PureColour";
        /// <summary>
        /// Decal, for OI backcompability
        /// </summary>
        public const string GrainDecal = "Decal";
        /// <summary>
        /// Other, for OI backwardcompability
        /// </summary>
        public const string GrainOther = "Other";
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in top filtering
    /// </summary>
    public class ClothingTopCategories
    {

        /// <summary>
        /// shirt top category type Guid.
        /// </summary>
        public static readonly Guid LongSleeve = new Guid("7496EFB4-EB38-42C7-8702-573005E554FA");
        /// <summary>
        /// t-shirt top category type Guid.
        /// </summary>
        public static readonly Guid ShortSleeve = new Guid("2884FFDC-E415-43F3-B6F5-C51FB5BEC239");
        /// <summary>
        /// other top category type Guid.
        /// </summary>
        public static readonly Guid Other = new Guid("7C4B08BF-AD89-4FE2-9C9E-9791ACD6C306");
        /// <summary>
        /// Shirt, for OI backcompability
        /// </summary>
        public const string TopCategoryLongSleeve = "LongSleeve";
        /// <summary>
        /// T-shirt, for OI backcompability
        /// </summary>
        public const string TopCategoryShortSleeve = "ShortSleeve";

        /// <summary>
        /// Other, for OI backwardcompability
        /// </summary>
        public const string TopCategoryOther = "Other";

        /// <summary>
        /// Gets the localized value string for a given top category.
        /// </summary>
        /// <param name="topCategoryId">Top category ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid topCategoryId)
        { 
            // Only LongSleeve, ShortSleeve and Other resolve here. The text constants are not
            // keys.
            try
            {
                // TopCategoryStrings is declared after the Guid fields, so their values are set
                // before the table is built.
                return TopCategoryStrings[topCategoryId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown top category ID throws InvalidOperationException.
                throw new InvalidOperationException("No top category type found for the ID", ex);
            }
        }

        // Private members
        private static IReadOnlyDictionary<Guid, string> TopCategoryStrings = new Dictionary<Guid, string>()
        {
            {LongSleeve, Strings.LongSleeveSearchFilterItem},
            {ShortSleeve,  Strings.ShortSleeveSearchFilterItem },
            {Other,  Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names for top search filtering
    /// </summary>
    public class ClothingTopGrains
    {
        /// <summary>
        /// Stria clothing top grain Guid.
        /// </summary>
        public static readonly Guid Stria = new Guid("297079AD-8120-4366-9D00-5F3A164B8EE8");
        /// <summary>
        /// Plaid clothing top grain Guid.
        /// </summary>
        public static readonly Guid Plaid = new Guid("EE2F568C-5704-4909-8D52-F9EB5BA11C11");
        /// <summary>
        /// Pure clothing top grain Guid.
        /// </summary>
        public static readonly Guid PureColour = new Guid("28026255-3273-41AE-BD8B-FBCBF3AE6B0B");
        /// <summary>
        /// Decal clothing top grain Guid.
        /// </summary>
        public static readonly Guid Decal = new Guid("56815510-DB52-4E2F-AC4C-0EECF2A3FFD3");
        /// <summary>
        /// Other clothing top grain Guid.
        /// </summary>
        public static readonly Guid Other = new Guid("89B50A41-444B-4577-8275-30761242E2EE");

        /// <summary>
        /// Gets the localized value string for a given top grain.
        /// </summary>
        /// <param name="topGrainId">Top grain ID</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid topGrainId)
        {
            // Top grain Guids are separate from ClothingBottomGrains Guids even where the names
            // match. Each ID resolves only in its own class.
            try
            {
                // The table is declared below the five grain fields, so all five keys are set when
                // it is built.
                return TopGrainStrings[topGrainId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown top grain ID throws InvalidOperationException, with the
                // KeyNotFoundException kept as the inner exception.
                throw new InvalidOperationException("No top grain found for the ID", ex);
            }
        }

        // Private members
        private static IReadOnlyDictionary<Guid, string> TopGrainStrings = new Dictionary<Guid, string>()
        {
            {Stria, Strings.StriaSearchFilterItem},   
            {Plaid,  Strings.PlaidSearchFilterItem },
            {PureColour,  Strings.PureColourSearchFilterItem},
            {Decal,  Strings.DecalSearchFilterItem},
            {Other,  Strings.OtherSearchFilterItem}
        };
    }
      
    /// <summary>
    /// Provides category IDs and their user friendly names in top filtering
    /// </summary>
    public class ClothingTopStyles
    {
        /// <summary>
        /// Tailor style guid
        /// </summary>
        public static readonly Guid Tailor = new Guid("64F7826D-FB57-43B2-A124-87798CD3BDEC");
        /// <summary>
        /// Jacket style guid
        /// </summary>
        public static readonly Guid Jacket = new Guid("66652593-85BC-4325-894A-9222D232C2D0");
        /// <summary>
        /// Sweater style guid
        /// </summary>
        public static readonly Guid Sweater = new Guid("840C3CB2-3300-46A3-B165-A5DB19F9CC2D");
        /// <summary>
        /// Overcoat style guid
        /// </summary>
        public static readonly Guid Overcoat = new Guid("8CEECA71-D67C-41B9-BC5F-658EB509EAAB");
        /// <summary>
        /// Dress style guid
        /// </summary>
        public static readonly Guid Dress = new Guid("80B0B807-A066-47C5-8015-6275F9C98BD9");
        /// <summary>
        /// Other style guid
        /// </summary>
        public static readonly Guid Other = new Guid("737333D6-1F24-4408-8445-472DF460B474");

        /// <summary>
        /// Tailor, for OI backcompability
        /// </summary>
        public const string TopStyleTailor = "Tailor";
        /// <summary>
        /// Jacket, for OI backcompability
        /// </summary>
        public const string TopStyleJacket = "Jacket";
        /// <summary>
        /// Sweater, for OI backcompability
        /// </summary>
        public const string TopStyleSweater = "Sweater";
        /// <summary>
        /// Overcoat, for OI backcompability
        /// </summary>
        public const string TopStyleOvercoat = "Overcoat";
        /// <summary>
        /// Dress, for OI backcompability
        /// </summary>
        public const string TopStyleDress = "Dress";
        /// <summary>
        /// Other, for OI backwardcompability
        /// </summary>
        public const string TopStyleOther = "Other";

        /// <summary>
        /// Gets the localized value string for a given top style.
        /// </summary>
        /// <param name="topStyleId">Top style Guid</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid topStyleId)
        {
            // The six style Guids map one to one to their display strings. Other shows the same
            // localized text as the Other entries in the other classes.
            try
            {
                // TopStyleStrings must stay below the style fields it uses as keys, because static
                // initializers run in the order they are written.
                return TopStyleStrings[topStyleId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown top style ID throws InvalidOperationException.
                throw new InvalidOperationException("No top style type found for the ID", ex);
            }
        }

        // Private members
        private static IReadOnlyDictionary<Guid, string> TopStyleStrings = new Dictionary<Guid, string>()
        {
            {Tailor, Strings.TailorSearchFilterItem},
            {Jacket,  Strings.JacketSearchFilterItem },
            {Sweater,  Strings.SweaterSearchFilterItem},
            {Overcoat,  Strings.OvercoatSearchFilterItem},
            {Dress,  Strings.DressSearchFilterItem},
            {Other,  Strings.OtherSearchFilterItem}
        };
    }

    /// <summary>
    /// Provides category IDs and their user friendly names in hair filtering
    /// </summary>
    public class HairLengths
    {
        /// <summary>
        /// Long hair category type Guid.
        /// </summary>
        public static readonly Guid Long = new Guid("{90B13900-D646-4E90-A149-5FB53D4BEE05}");
        
        /// <summary>
        /// Medium hair category type Guid.
        /// </summary>
        public static readonly Guid Medium = new Guid("{B950B23F-CD00-45ED-BC65-58240CBA9F29}");

        /// <summary>
        /// Short hair category type Guid.
        /// </summary>
        public static readonly Guid Short = new Guid("{60779DAE-2522-4925-B353-4BFDD5F3A020}");
        
        /// <summary>
        /// Long hair, for OI backcompatibility
        /// </summary>
        public const string HairLengthLong = "Long";
        
        /// <summary>
        /// Medium hair, for OI backcompatibility
        /// </summary>
        public const string HairLengthMedium = "Medium";
        
        /// <summary>
        /// Short hair, for OI backcompatibility
        /// </summary>
        public const string HairLengthShort = "Short";

        /// <summary>
        /// Gets the localized value string for a given hair length.
        /// </summary>
        /// <param name="hairLengthId">Hair Length Guid</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid hairLengthId)
        {
            // Only the three length Guids resolve here. The strings "Long", "Medium" and "Short"
            // are not keys.
            try
            {
                // HairLengthStrings is declared after Long, Medium and Short, so those keys are
                // set when it is built.
                return HairLengthStrings[hairLengthId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown hair length ID throws InvalidOperationException, with the
                // KeyNotFoundException kept as the inner exception.
                throw new InvalidOperationException("No hair length type found for the ID", ex);
            }
        }

        // Private members
        private static IReadOnlyDictionary<Guid, string> HairLengthStrings = new Dictionary<Guid, string>()
        {
            {Long, Strings.LongSearchFilterItem},
            {Medium,  Strings.MediumSearchFilterItem },
            {Short,  Strings.ShortSearchFilterItem}
        };
    }
     
    /// <summary>
    /// Provides category IDs and their user friendly names
    /// </summary>
    public static class VehicleTypes
    {
        /// <summary>
        /// Bus type string
        /// </summary>
        public const string VehicleTypeBus = "Bus";

        /// <summary>
        /// Bus Guid
        /// </summary>
        public static readonly Guid Bus = new Guid("20B19E23-6E48-4207-B033-1FDF3B48F167");

        /// <summary>
        /// Car type string
        /// </summary>
        public const string VehicleTypeCar = "Car";

        /// <summary>
        /// Car Guid
        /// </summary>
        public static readonly Guid Car = new Guid("FF222F02-F1AF-4DCB-B93B-272E36ED4050");

        /// <summary>
        /// Truck type string
        /// </summary>
        public const string VehicleTypeTruck = "Truck";

        /// <summary>
        /// Truck Guid
        /// </summary>
        public static readonly Guid Truck = new Guid("F7DDDEBB-09F7-4A07-AAA3-53C00FC6C151");

        /// <summary>
        /// Bicycle type string
        /// </summary>
        public const string VehicleTypeBicycle = "Bicycle";

        /// <summary>
        /// Bicycle Guid
        /// </summary>
        public static readonly Guid Bicycle = new Guid("4D4FE47D-7A6A-47AC-9653-4316D92000F6");

        /// <summary>
        /// Motorcycle type string
        /// </summary>
        public const string VehicleTypeMotorcycle = "Motorcycle";

        /// <summary>
        /// Motorcycle Guid
        /// </summary>
        public static readonly Guid Motorcycle = new Guid("E3E361EA-8750-4B83-B503-D78DDACD1FE0");
        /// <summary>
        /// Bike type string
        /// </summary>
        public const string VehicleTypeBike = "Bike";

        /// <summary>
        /// Bike Guid
        /// </summary>
        public static readonly Guid Bike = new Guid("B6F3114C-89BA-460F-BA99-CA7F3BFBE52B");

        /// <summary>
        /// Gets the localized value string for a given vehicle type.
        /// </summary>
        /// <param name="vehicleTypeId">Vehicle type Guid</param>
        /// <returns>localized string.</returns>
        public static string GetValue(Guid vehicleTypeId)
        { 
            // Bicycle and Bike are separate Guids with separate display strings. Each one resolves
            // only to its own entry.
            try
            {
                // All six vehicle type Guids are declared above VehicleTypeStrings, so they are
                // set when the table is built in written order.
                return VehicleTypeStrings[vehicleTypeId];
            }
            catch (KeyNotFoundException ex)
            {
                // An unknown vehicle type ID throws InvalidOperationException.
                throw new InvalidOperationException("No vehicle type found for the ID", ex);
            }
        }

        // Private members
        private static IReadOnlyDictionary<Guid, string> VehicleTypeStrings = new Dictionary<Guid, string>()
        {
            {Bus, Strings.BusSearchFilterItem},
            {Car, Strings.CarSearchFilterItem},
            {Truck, Strings.TruckSearchFilterItem},
            {Bicycle, Strings.BicycleSearchFilterItem},
            {Motorcycle, Strings.MotorcycleSearchFilterItem},
            {Bike, Strings.BikeSearchFilterItem }
        };
    }
}
