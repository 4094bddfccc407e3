/*
 * Declares a generic create, query, update and delete contract for objects addressed by key, where
 * every call carries the request context and queries name the properties to load.
 */
namespace VideoOS.Management.Server
{
    interface IGenericObjectSupport
    {
        GenericObject QueryObject(IGeminiRequestContext requestContext, GenericObjectKey key, string[] propertiesToLoad);
        GenericObject[] QueryObjectCollection(IGeminiRequestContext requestContext, GenericObjectKey objectKey, string[] propertiesToLoad);

        GenericObject CreateObject(IGeminiRequestContext requestContext, ObjectProperty[] properties);
        GenericObject UpdateObject(IGeminiRequestContext requestContext, GenericObject obj);
        void DeleteObject(IGeminiRequestContext requestContext, GenericObjectKey key);
    }
}
