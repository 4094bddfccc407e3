using System;
using System.Text.RegularExpressions;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class containing information about a DRARIVEL Action
    /// </summary>
    public sealed class DRARIVELAction
    {
        internal string Id { get; set; }
        internal string Name { get; set; }
        internal string DefiningPluginId { get; set; }
        internal string DefiningPluginName { get; set; }

        internal string SelectionText { get; set; }
        internal string DescriptionText { get; set; }

        internal string PickerDefaultText { get; set; }
        internal string DRARIVELKinds { get; set; }

        internal string PickerDefaultText2 { get; set; }
        internal string DRARIVELKinds2 { get; set; }

        internal DateTime CreatedDate { get; set; }
        internal DateTime LastModified { get; set; }

        /// <summary>
        /// Query a list of DRARIVEL Actions
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <returns>Queried DRARIVEL Actions</returns>
        internal static DRARIVELAction[] QueryDRARIVELActions(IGeminiRequestContext requestContext)
        {
            // The action queries check only GENERIC_READ application permission and no licence.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                DRARIVELAction[] drarivelActions = componentConnection.QueryDRARIVELActions();

                return drarivelActions;
            }
        }


        /// <summary>
        /// Query the DRARIVEL Action with a specific drarivelActionId. Null if not found.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelActionId">The DRARIVEL Action Id for the DRARIVEL Action to find</param>
        /// <returns>Queried DRARIVEL Action with drarivelActionId or null if not found</returns>
        internal static DRARIVELAction QueryDRARIVELAction(IGeminiRequestContext requestContext, string drarivelActionId)
        {
            // The id is passed by ref, so the value sent to the component is the one the check has
            // normalised.
            Validation.CheckObjectId(ref drarivelActionId, "drarivelActionId", false);
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                DRARIVELAction drarivelAction = componentConnection.QueryDRARIVELAction(drarivelActionId);

                return drarivelAction;
            }
        }

        /// <summary>
        /// Queries DRARIVEL Actions with the specified ids.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelActionIds">Ids of the DRARIVEL Action to retrieve</param>
        /// <returns>Queried DRARIVEL Actions with drarivelObjectIds</returns>
        internal static DRARIVELAction[] QueryDRARIVELActionsByIds(IGeminiRequestContext requestContext, string[] drarivelActionIds)
        {
            // The ids are not validated here; they go to the component exactly as given.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                DRARIVELAction[] drarivelActions = componentConnection.QueryDRARIVELActionsByIds(drarivelActionIds);

                return drarivelActions;
            }
        }

        /// <summary>
        /// Create a DRARIVEL Action with the specified properties.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="id">The id of the DRARIVEL Action</param>
        /// <param name="name">The name of the DRARIVEL Action</param>
        /// <param name="definingPluginId">TThe id of the plugin that defines this action</param>
        /// <param name="definingPluginName">The name of the plugin that defines this action</param>
        /// <param name="selectionText">The text shown in the selection list</param>
        /// <param name="descriptionText">The description text shown in the currently selected list</param>
        /// <param name="pickerText">The default search text when configured to open a selection dialog</param>
        /// <param name="drarivelKinds">The drarivel kinds filter string</param>
        /// <param name="pickerText2">The default search text when configured to open a second selection dialog</param>
        /// <param name="drarivelKinds2">The drarivel kinds filter string 2</param>
        /// <returns>Created DRARIVEL Action</returns>
        internal static DRARIVELAction CreateDRARIVELAction(
            IGeminiRequestContext requestContext,
            string id,
            string name,
            string definingPluginId,
            string definingPluginName,
            string selectionText,
            string descriptionText,
            string pickerText,
            string drarivelKinds,
            string pickerText2,
            string drarivelKinds2
            )
        {
            // The permission check runs before validation, so a caller without write permission
            // gets a permission error even when the input is also invalid.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(id, "id", false);
            Validation.CheckStringNotNullOrWhiteSpace(name, "name");
            Validation.CheckObjectId(definingPluginId, "definingPluginId", false);
            Validation.CheckStringNotNullOrWhiteSpace(definingPluginName, "definingPluginName");

            Validation.CheckStringNotNullOrWhiteSpace(selectionText, "selectionText");
            Validation.CheckStringNotNullOrWhiteSpace(descriptionText, "descriptionText");
            //Convert id to required formatting...
            id = GeminiResourceComponent.GetGuid(id);

            // Description text rules: with a non-empty first kinds filter, pickerText is required
            // and the text must hold exactly one {0}, plus at most one {1}, and no other braces.
            // Without that filter, the text must not contain {0}.
            if (!string.IsNullOrEmpty(drarivelKinds))
            {
                DRARIVELKinds mk = new DRARIVELKinds(drarivelKinds);
                if (mk.DRARIVELKindList != null && mk.DRARIVELKindList.Length > 0)
                {
                    Validation.CheckStringNotNullOrWhiteSpace(pickerText, "pickerText");
                    // check text template formatting
                    if (!ContainsSelectionCurlyBrackets(descriptionText))
                    {
                        throw new DRARIVELActionDescriptionTextNotValidException();
                    }
                }
                else
                {
                    // check text template formatting
                    if (descriptionText.Contains("{0}"))
                    {
                        throw new DRARIVELActionDescriptionTextNotValidException();
                    }
                }
            }
            else
            {
                // check text template formatting
                if (descriptionText.Contains("{0}"))
                {
                    throw new DRARIVELActionDescriptionTextNotValidException();
                }
            }

            // A non-empty second kinds filter needs pickerText2 and a {1} in the description. An
            // empty kinds list or an empty drarivelKinds2 adds no checks here.
            if (!string.IsNullOrEmpty(drarivelKinds2))
            {
                DRARIVELKinds mk = new DRARIVELKinds(drarivelKinds2);
                if (mk.DRARIVELKindList != null && mk.DRARIVELKindList.Length > 0)
                {
                    Validation.CheckStringNotNullOrWhiteSpace(pickerText2, "pickerText2");
                    if (!descriptionText.Contains("{1}"))
                    {
                        throw new DRARIVELActionDescriptionTextNotValidException();
                    }
                }
            }

            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                componentConnection.CreateDRARIVELAction(id, name, definingPluginId, definingPluginName, selectionText, descriptionText, pickerText, drarivelKinds, pickerText2, drarivelKinds2);

                // The action is read back through the same component, so the result shows the
                // stored form of the id.
                return FindDRARIVELAction(requestContext, componentConnection, id);
            }
        }

        /// <summary>
        /// Example: "Set {0} to {1}" and "{1} from {0}" match. "Set {0} {0}", "{{0}}" and "{1}"
        /// alone do not match.
        /// </summary>
        private static bool ContainsSelectionCurlyBrackets(string descriptionText)
        {
            if(!descriptionText.Contains("{0}"))
            {
                return false;
            }
            // Braces are allowed only as the placeholders: {0} on its own, {0} followed later by
            // {1}, or {1} followed later by {0}.
            const string regEx = @"^[^{}]*(\{0\}([^{}]*\{1\})?|\{1\}[^{}]*\{0\})[^{}]*$";
            Regex regex= new Regex(regEx);
            Match match = regex.Match(descriptionText);

            return match.Success;
        }

        /// <summary>
        /// Update a DRARIVEL Action with the specified properties.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="id">The id of the DRARIVEL Action</param>
        /// <param name="name">The name of the DRARIVEL Action</param>
        /// <param name="definingPluginId">TThe id of the plugin that defines this action</param>
        /// <param name="definingPluginName">The name of the plugin that defines this action</param>
        /// <param name="selectionText">The text shown in the selection list</param>
        /// <param name="descriptionText">The description text shown in the currently selected list</param>
        /// <param name="pickerText">The default search text when configured to open a selection dialog</param>
        /// <param name="drarivelKinds">The drarivel kinds filter string</param>
        /// <param name="pickerText2">The default search text when configured to open a second selection dialog</param>
        /// <param name="drarivelKinds2">The drarivel kinds filter string 2</param>
        /// <returns>Updated DRARIVEL Action</returns>
        internal static DRARIVELAction UpdateDRARIVELAction(
            IGeminiRequestContext requestContext,
            string id,
            string name,
            string definingPluginId,
            string definingPluginName,
            string selectionText,
            string descriptionText,
            string pickerText,
            string drarivelKinds,
            string pickerText2,
            string drarivelKinds2
            )
        {
            // Update validates the names and plugin id only. The id and the description-template
            // rules are not checked on this path.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckName(name, "name");
            Validation.CheckObjectId(definingPluginId, "definingPluginId", false);
            Validation.CheckName(definingPluginName, "definingPluginName");

            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                componentConnection.UpdateDRARIVELAction(id, name, definingPluginId, definingPluginName, selectionText, descriptionText, pickerText, drarivelKinds, pickerText2, drarivelKinds2);

                return FindDRARIVELAction(requestContext, componentConnection, id); ;
            }
        }

        /// <summary>
        /// Delete a DRARIVEL Action.
        /// </summary>
        /// <param name="requestContext">RequestBase-object</param>
        /// <param name="drarivelActionId">The Id of the DRARIVEL Actions to delete</param>
        internal static void DeleteDRARIVELAction(IGeminiRequestContext requestContext, string drarivelActionId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(ref drarivelActionId, "drarivelActionId", false);

            using (IMIPActionComponent componentConnection = requestContext.CreateDRARIVELActionComponent())
            {
                componentConnection.DeleteDRARIVELAction(drarivelActionId);
            }
        }

        /// <summary>
        /// When no component is passed in, one is created here and disposed in finally. A component
        /// passed in by the caller is left for the caller to dispose.
        /// </summary>
        private static DRARIVELAction FindDRARIVELAction(IGeminiRequestContext requestContext, IMIPActionComponent drarivelComponent, string drarivelActionId)
        {
            var useLocalComponent = false;
            try
            {
                if (drarivelComponent == null)
                {
                    drarivelComponent = requestContext.CreateDRARIVELActionComponent();
                    useLocalComponent = true;
                }
                var drarivelAction = drarivelComponent.QueryDRARIVELAction(drarivelActionId);
                return drarivelAction;
            }
            finally
            {
                if (useLocalComponent)
                    drarivelComponent.Dispose();
            }
        }
    }
}
