using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
    /// <summary>
    /// Contract for turning objects from older service namespaces into their new-namespace types.
    /// Everything is passed as Object, so the types are only checked at run time.
    /// </summary>
    public abstract class NewConverterBase
    {
        /// <summary>
        /// Converts any old json objects to new.
        /// </summary>
        /// <param name="oldVisualElement"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object ConvertToNewVisualElement(Object oldVisualElement, Type stopType);

        /// <summary>
        /// Convert any old json arrays of new json objects.
        /// </summary>
        /// <param name="oldVisualElements"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object[] ConvertToNewVisualElements(Object[] oldVisualElements, Type stopType);

        /// <summary>
        /// Converts the TypeId object from the old namespace to the new namespace.
        /// </summary>
        /// <param name="oldTypeId"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object ConvertToNewTypeId(Object oldTypeId, Type stopType);
        
        /// <summary>
        /// Converts all TypeId objects in the old namespace into new objects with the new namespace.
        /// </summary>
        /// <param name="oldTypeIds"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object[] ConvertToNewTypeIds(Object[] oldTypeIds, Type stopType);

        /// <summary>
        /// Converts the Position object from the old namespace to the new namespace.
        /// </summary>
        /// <param name="oldPosition"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object ConvertToNewPosition(Object oldPosition, Type stopType);
        
        /// <summary>
        /// Converts the TypeForTree object from the old namespace to the new namespace.
        /// </summary>
        /// <param name="oldTypeForTree"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object ConvertToNewTypeForTree(Object oldTypeForTree, Type stopType);
        
        /// <summary>
        /// Converts all TypeForTree objects in the old namespace into new objects with the new namespace.
        /// </summary>
        /// <param name="oldTypeForTrees"></param>
        /// <param name="stopType"></param>
        /// <returns></returns>
        public abstract Object[] ConvertToNewTypeForTrees(Object[] oldTypeForTrees, Type stopType);
    }
}
