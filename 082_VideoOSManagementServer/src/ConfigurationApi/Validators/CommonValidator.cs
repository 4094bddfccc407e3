/*
 * Validates configuration item paths. ValidatePath checks the id, or the folder parent, of an
 * already parsed path. ValidateItemListPath parses a path string held in a property, checks its
 * item type against an allowed set and reports errors against the property key.
 */
using System;
using System.Collections.Generic;
using VideoOS.Utilities.Validation;
using static VideoOS.Utilities.Validation.ValidationExtensions;

namespace VideoOS.Management.Server.ConfigurationApi.Validators
{
    class CommonValidator : ICommonValidator
    {
        public void ValidatePath(ConfigurationItemPath path)
        {
            path.NullCheck();
            // A folder path passes if its parent item type is exactly System (ordinal,
            // case-sensitive) or its Id is a GUID; any other path needs a GUID Id.
            if(path.IsFolder)
            {
                if (!String.Equals(path.ParentItemType, 
                        "System", 
                        StringComparison.Ordinal) && !path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            { 
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }                
            }
        }
        
        public void ValidateItemListPath(string pathString, ISet<string> itemTypes, string propertyKey)
        {
            ValidateItemListPath(pathString, itemTypes, propertyKey, out _);
        }

        public void ValidateItemListPath(string pathString, ISet<string> itemTypes, string propertyKey, out ConfigurationItemPath path)
        {
            // Null or empty input is accepted and leaves path null with no checks.
            path = null;

            if (string.IsNullOrEmpty(pathString))
            {
                return;
            }

            path = ConfigurationItemPath.CreatePath(pathString);
            var type = path.ItemType;

            // System and AccessControlRuleGroup paths skip the id check and keep the parsed
            // ItemType.
            if (type != "System" && type != "AccessControlRuleGroup")
            {
                // A missing id and an empty Guid are treated alike: both mean the string must name
                // a folder.
                if (string.IsNullOrEmpty(path.Id) || path.Id == Guid.Empty.ToString())
                {
                    if (!pathString.EndsWith("Folder", StringComparison.Ordinal))
                    {
                        throw new ArgumentException($"Path invalid, when ID=empty path is expected to end with 'Folder': {pathString}", propertyKey);
                    }

                    // Strips the six-character Folder suffix and then leading slashes to get the
                    // item type: "/CameraFolder" becomes "/Camera" and then "Camera".
                    type = pathString.Substring(0, pathString.Length - 6).TrimStart('/');
                }
            }

            // An empty itemTypes set allows any type; otherwise the type must be in it, and the
            // ArgumentException names propertyKey as the parameter.
            if (itemTypes.Count > 0 && !itemTypes.Contains(type))
            {
                throw new ArgumentException("Path invalid, ItemType not allowed for this property: " + pathString, propertyKey);
            }
        }
    }
}
