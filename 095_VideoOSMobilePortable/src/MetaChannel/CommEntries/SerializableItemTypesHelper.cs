/*
 * Holds two fixed lookup tables between SerializableItemTypes and ViewGroupItem.ViewItemType, one
 * for each direction. Each table has eight pairs. Folder pairs with Group, and every other type
 * pairs with the member of the same name.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Helper class to comperasion of ViewItemType and SerializableItemTypes
    /// </summary>
    public class SerializableItemTypesHelper
    {
        /// <summary>
        /// Item types not listed, such as Investigation or Notification, are not keys; the indexer
        /// throws KeyNotFoundException for them, so look them up with ContainsKey or TryGetValue.
        /// </summary>
        public static readonly Dictionary<SerializableItemTypes, ViewGroupItem.ViewItemType> SerializableItemTypeToViewItemType = 
            new Dictionary<SerializableItemTypes, ViewGroupItem.ViewItemType>()
            {
                {SerializableItemTypes.Folder       , ViewGroupItem.ViewItemType.Group},
                {SerializableItemTypes.View         , ViewGroupItem.ViewItemType.View},
                {SerializableItemTypes.Camera       , ViewGroupItem.ViewItemType.Camera},
                {SerializableItemTypes.Carousel     , ViewGroupItem.ViewItemType.Carousel},
                {SerializableItemTypes.Map          , ViewGroupItem.ViewItemType.Map},
                {SerializableItemTypes.Microphone   , ViewGroupItem.ViewItemType.Microphone},
                {SerializableItemTypes.Speaker      , ViewGroupItem.ViewItemType.Speaker},
                {SerializableItemTypes.Metadata     , ViewGroupItem.ViewItemType.Metadata},
            };

        /// <summary>
        /// The exact inverse of the table above; a pair added to one table needs its mirror in the
        /// other, or converting a type and converting it back fails.
        /// </summary>
        public static readonly Dictionary<ViewGroupItem.ViewItemType, SerializableItemTypes> ViewItemTypeToSerializableItemType = 
            new Dictionary<ViewGroupItem.ViewItemType, SerializableItemTypes>()
            {
                {ViewGroupItem.ViewItemType.Group       , SerializableItemTypes.Folder},
                {ViewGroupItem.ViewItemType.View        , SerializableItemTypes.View},
                {ViewGroupItem.ViewItemType.Camera      , SerializableItemTypes.Camera},
                {ViewGroupItem.ViewItemType.Carousel    , SerializableItemTypes.Carousel},
                {ViewGroupItem.ViewItemType.Map         , SerializableItemTypes.Map},
                {ViewGroupItem.ViewItemType.Microphone  , SerializableItemTypes.Microphone},
                {ViewGroupItem.ViewItemType.Speaker     , SerializableItemTypes.Speaker},
                {ViewGroupItem.ViewItemType.Metadata    , SerializableItemTypes.Metadata},
            };
    }
}
