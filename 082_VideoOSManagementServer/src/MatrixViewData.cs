/*
 * Holds a matrix view record and the server-side operations on it: list, fetch, create, update,
 * delete, and asking the server web service to activate a camera on a matrix monitor. Reads filter
 * or check against the Matrix security namespace with GENERIC_READ, and writes check
 * GENERIC_WRITE. After a write, the data component is called first, then an audit entry is logged,
 * then a configuration-changed event fires, all while the component is still open. Camera
 * activation goes through a web service client obtained from ServerClientService and released
 * after each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web;
using System.Runtime.Serialization;


using VideoOS.Common.Integration;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    #region Matrix view queries

    [DataContract]
    public sealed class MatrixViewData
    {
        #region Public Members

        /// <summary>
        /// Id is a string here and is parsed into a Guid only where the web service call needs one.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        public string Address { get; set; }

        [DataMember(IsRequired = true)]
        public int Port { get; set; }

        [DataMember(IsRequired = true)]
        public string Password { get; set; }

        /// <summary>
        /// LastModified is the only optional member in the data contract.
        /// </summary>
        [DataMember]
        public DateTime LastModified { get; set; }

        #endregion
        #region Data Accessor methods

        /// <summary>
        /// A view returned by the component is kept only if the caller holds GENERIC_READ on that
        /// object. HasObjectPermission returns a flag, so views without access are left out instead
        /// of failing the call. With no accessible views the result is an empty collection.
        /// </summary>
        internal static IEnumerable<MatrixViewData> QueryMatrixViews(IGeminiRequestContext requestContext)
        {
            using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
            {
                Collection<MatrixViewData> allowedMatrixViews = new Collection<MatrixViewData>();

                ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();

                foreach (MatrixViewData matrixViewData in matrixViewComponent.QueryMatrixViews())
                {
                    if (securityManagerService.HasObjectPermission(requestContext,
                                                        SecurityNamespaceIdentifier.Matrix,
                                                        "GENERIC_READ",
                                                        matrixViewData.Id.ToString()))
                        allowedMatrixViews.Add(matrixViewData);
                }

                return allowedMatrixViews;
            }
        }

        internal static MatrixViewData QueryMatrix(IGeminiRequestContext requestContext, string id)
        {
            // CheckObjectId takes the id by ref, so the permission check and the query both use
            // the value it leaves in id.
            Validation.CheckObjectId(ref id, "id", false);

            // A missing security object turns into a null result; any other exception from the
            // permission check propagates.
            try
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                                                      SecurityNamespaceIdentifier.Matrix,
                                                      "GENERIC_READ",
                                                      id);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                return null;
            }

            using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
            {
                return matrixViewComponent.QueryMatrix(id);
            }
        }

        internal static void UpdateMatrix(IGeminiRequestContext requestContext, MatrixViewData matrix)
        {
            // Properties cannot be passed by ref, so the description is copied into a local,
            // handed to CheckDescription, and written back to the matrix before use.
            Validation.CheckName(matrix.Name, "name");
            string description = matrix.Description;
            Validation.CheckDescription(ref description, "description");
            matrix.Description = description;

            // Validation and the object-level write check both come before the data component is
            // created.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                    SecurityNamespaceIdentifier.Matrix,
                    "GENERIC_WRITE",
                    matrix.Id.ToString());

            using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
            {
                // The audit entry and the change event follow the database update, so an exception
                // from UpdateMatrix skips both.
                matrixViewComponent.UpdateMatrix(matrix);

                // Build and Log update for this matrix
                using (VmoLogManager context = new VmoLogManager(requestContext))
                {
                    // The audit entry records the acting user's domain account name and remote IP
                    // address alongside the matrix id and name.
                    context.LogEntryAuditLogger.AuditMatrixUpdated(matrix.Id, matrix.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }

                Integration.FireConfigurationChanged(requestContext, "Matrix", matrix.Id.ToString(), EventAction.Updated, matrix.Name);
            }
        }

        /// <summary>
        /// The caller supplies the id; only the name and description are validated, while address,
        /// port and password are copied into the record unchecked.
        /// </summary>
        internal static MatrixViewData CreateMatrix(IGeminiRequestContext requestContext, string id, string name, string description, string address, int port, string password)
        {
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");

            // Creation checks the overall GENERIC_WRITE permission for the Matrix namespace, not
            // an object permission.
            requestContext.GetSecurityManagerService().CheckOverallPermission(requestContext,
                                                   SecurityNamespaceIdentifier.Matrix,
                                                   "GENERIC_WRITE");

            MatrixViewData matrix = new MatrixViewData()
            {
                Id = id,
                Name = name,
                Description = description,
                Address = address,
                Port = port,
                Password = password
            };

            using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
            {

                matrixViewComponent.CreateMatrix(matrix);

                // Build and Log update for this matrix
                using (VmoLogManager context = new VmoLogManager(requestContext))
                {
                    context.LogEntryAuditLogger.AuditMatrixCreated(matrix.Id, matrix.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }

                Integration.FireConfigurationChanged(requestContext, "Matrix", matrix.Id.ToString(), EventAction.Added, matrix.Name);
            }

            // The returned object is the one passed to CreateMatrix, so its LastModified stays at
            // the DateTime default unless the component sets it.
            return matrix;
        }

        internal static void DeleteMatrix(IGeminiRequestContext requestContext, string id, string name)
        {
            // Deletion needs both the overall and the object-level GENERIC_WRITE permission,
            // checked in that order.
            requestContext.GetSecurityManagerService().CheckOverallPermission(requestContext,
                                                   SecurityNamespaceIdentifier.Matrix,
                                                   "GENERIC_WRITE");

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                                                   SecurityNamespaceIdentifier.Matrix,
                                                   "GENERIC_WRITE",
                                                   id.ToString());

            using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
            {

                matrixViewComponent.DeleteMatrix(id);

                // Build and Log update for this matrix
                using (VmoLogManager context = new VmoLogManager(requestContext))
                {
                    // The name parameter is used only for this audit entry; the change event is
                    // fired with String.Empty as its name.
                    context.LogEntryAuditLogger.AuditMatrixDelete(id, name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }

                Integration.FireConfigurationChanged(requestContext, "Matrix", id.ToString(), EventAction.Deleted, String.Empty);
            }
        }


        #endregion

        #region Webservice methods

        internal static void SetMatrixCameras(IGeminiRequestContext requestContext, MatrixViewData matrix, string cameraId)
        {
            // Captures the caller's SID, user name and IP address once, outside the lambda, so the
            // web service call carries the requester's identity.
            BasicCallContextInfo basicCallContextInfo = new BasicCallContextInfo(requestContext.AuthenticatedUserSid,
                                                                                 requestContext.AuthenticatedUserName,
                                                                                 requestContext.RemoteIPAddress);
            CallWithRetryExceptionHandling(requestContext,

                data =>
                {
                    // matrix.Id and cameraId are parsed with new Guid inside the lambda, so a
                    // malformed value throws FormatException only when CallWithRetry invokes it.
                    data.MatrixMonitorActivateCamera(new Guid(matrix.Id), new Guid(cameraId), basicCallContextInfo);
                },
                () =>
                GeminiTrace.Error(TraceType.Configuration, "Management Server communication failed: MatrixMonitorActivateCamera('{0}','{1}')", matrix.Id, cameraId)
                );
        }

        /// <summary>
        /// Gets a client manager from ServerClientService and runs the call through CallWithRetry
        /// with the trace action. The manager is released in finally, so it is handed back even
        /// when the call throws. If GetClient itself throws, ReleaseClient is still called, with
        /// manager left null.
        /// </summary>
        private static void CallWithRetryExceptionHandling(IGeminiRequestContext requestContext, Action<VideoOS.Server.Webservice.Shared.ServerWebServiceClient> call, Action exceptionTraceCall)
        {
            VideoOS.Server.Webservice.Shared.ServerWebServiceManager manager = null;
            try
            {
                manager = requestContext.GetService<ServerClientService>().GetClient();

                manager.CallWithRetry(call, exceptionTraceCall);
            }
            finally
            {
                requestContext.GetService<ServerClientService>().ReleaseClient(manager);
            }
        }

        #endregion

    }

    #endregion
}
