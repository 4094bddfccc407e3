/*
 * Reads and changes BasicOwnerInfo records, each holding an Id, Name, Property and Order string.
 * Every call is handed to a component obtained from the request context, and that component is
 * disposed before the method returns. The two queries go straight to the component. Create, update
 * and delete first require Edit application permission. Create writes an audit entry that names
 * the new record. Update and delete instead pass a fresh session token to the component and
 * afterwards log that token with the caller's account name and remote IP address.
 */
using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// BasicOwnerInfo entity
    /// </summary>
    public class BasicOwnerInfo
    {
        #region Internal Properties

        /// <summary>
        /// Plain data carried between the component and callers; all four values are strings, Order
        /// included, and only code in this assembly can set them.
        /// </summary>
        internal string Id { get; set; }
        internal string Name { get; set; }
        internal string Property { get; set; }
        internal string Order { get; set; }

        /// <summary>
        /// Query all BasicOwnerInfo objects.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns>BasicOwnerInfo objects</returns>
        internal static BasicOwnerInfo[] QueryBasicOwnerInfo(IGeminiRequestContext requestContext)
        {
            BasicOwnerInfo[] BasicOwnerInfo;
            using (var component = requestContext.CreateBasicOwnerInfoComponent())
            {
                BasicOwnerInfo = component.QueryBasicOwnerInfo();
            }

            return BasicOwnerInfo;
        }

        /// <summary>
        /// Query BasicOwnerInfo object by id.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <returns>BasicOwnerInfo object</returns>
        internal static BasicOwnerInfo QueryBasicOwnerInfoById(IGeminiRequestContext requestContext, string id)
        {
            // Whatever the component returns for an unknown id is passed back unchanged; no
            // existence check happens here.
            BasicOwnerInfo BasicOwnerInfo;
            using (var component = requestContext.CreateBasicOwnerInfoComponent())
            {
                BasicOwnerInfo = component.QueryBasicOwnerInfoById(id);
            }

            return BasicOwnerInfo;
        }

        /// <summary>
        /// Create a BasicOwnerInfo entity.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="property"></param>
        /// <param name="order"></param>
        /// <returns>BasicOwnerInfo entity</returns> 
        internal static BasicOwnerInfo CreateBasicOwnerInfo(IGeminiRequestContext requestContext, string id, string name, string property, string order)
        {
            // Check user's permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);

            BasicOwnerInfo support;
            using (var component = requestContext.CreateBasicOwnerInfoComponent())
            {
                // The record is read back right after insertion, so the returned object and the
                // audit entry show what the store holds rather than the caller's arguments.
                component.CreateBasicOwnerInfo(id, name, property, order);
                support = component.QueryBasicOwnerInfoById(id);
            }

            using (Log.VmoLogManager log = new Log.VmoLogManager(requestContext))
            {
                // The audit entry is written only after the component has finished and been
                // disposed, so a failed insert throws before anything is logged.
                log.LogEntryAuditLogger.AuditBasicOwnerInfoCreated(support.Id, support.Name, support.Property, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return support;
        }

        /// <summary>
        /// Update a BasicOwnerInfo entity.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="property"></param>
        /// <param name="order"></param>
        /// <returns>BasicOwnerInfo entity</returns> 
        internal static BasicOwnerInfo UpdateBasicOwnerInfo(IGeminiRequestContext requestContext, string id, string name, string property, string order)
        {
            // Check user's permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);

            // A new token per call lets the component tag this update's changes, and the later
            // LogSession call links that same token to the user and IP address.
            Guid sessionToken = Guid.NewGuid();
            BasicOwnerInfo BasicOwnerInfo;
            using (var component = requestContext.CreateBasicOwnerInfoComponent())
            {
                component.UpdateBasicOwnerInfo(id, name, property, order, sessionToken);
                // Reading back through the same component returns the stored state after the
                // update.
                BasicOwnerInfo = component.QueryBasicOwnerInfoById(id);
            }

            using (Log.VmoLogManager log = new Log.VmoLogManager(requestContext))
            {
                // Logging happens only when the update completed without throwing.
                log.LogSession(sessionToken, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return BasicOwnerInfo;
        }

        /// <summary>
        /// Delete a BasicOwnerInfo entity.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        internal static void DeleteBasicOwnerInfo(IGeminiRequestContext requestContext, string id)
        {
            // Check user's permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Common.GenericSecurityAction.Edit);

            // Deletion returns no object, so this token is the only link between the removed
            // record and the logged user.
            Guid sessionToken = Guid.NewGuid();
            using (var component = requestContext.CreateBasicOwnerInfoComponent())
            {
                component.DeleteBasicOwnerInfo(id, sessionToken);
            }

            using (Log.VmoLogManager log = new Log.VmoLogManager(requestContext))
            {
                log.LogSession(sessionToken, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

        }

        #endregion Internal Properties
    }
}
