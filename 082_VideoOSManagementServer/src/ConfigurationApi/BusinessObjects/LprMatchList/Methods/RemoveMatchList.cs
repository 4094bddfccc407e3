/*
 * Deletes a whole match list in two calls through Invoke. A first call with any item that is not
 * of type "InvokeInfo" returns a description whose Id property is an enum. That enum is filled, on
 * every such call, with all lists from the client, keyed by id text and labelled by name. A
 * returned InvokeInfo must carry an Id that parses to a non-empty GUID; the list with that id is
 * then deleted, and a success result is returned with the item's own path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.LprClient;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Methods;

/// <summary>
/// Method to remove the match list
/// </summary>
internal class RemoveMatchList : IMethod
{
    private readonly ILPRMatchListClient _client;

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoveMatchList"/> class.
    /// </summary>
    /// <param name="client">The client.</param>
    public RemoveMatchList(ILPRMatchListClient client)
    {
        client.NullCheck();

        _client = client;
    }

    /// <inheritdoc cref="IMethod.Id"/>
    public string Id => "MethodIdRemoveLprMatchList";

    /// <inheritdoc cref="IMethod.Invoke"/>
    public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
    {
        // Ordinal comparison: only the exact type "InvokeInfo" triggers the deletion.
        if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
        {
            return CreateInvokeInfo(item, Id);
        }

        return InvokeMethod(item);
    }

    private ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
    {
        // The choices are fetched from the client each time the description is built, so they
        // reflect the lists at that moment.
        var members = GetListMembers();
        return MethodTypesHelper.CreateInvokeInfo(methodId,
            ConfigurationApiResources.MethodRemoveLprMatchList,
            item,
            CreateIdProperty(members));
    }

    private ConfigurationItem InvokeMethod(ConfigurationItem item)
    {
        // Four cases give the same ArgumentException: a missing Id, an empty Id, text that is not
        // a GUID, or Guid.Empty.
        if (!item.Properties.TryGetPropertyValue("Id", out string id) || string.IsNullOrEmpty(id) || !Guid.TryParse(id, out var listId) || listId == Guid.Empty)
        {
            throw new ArgumentException($"Property not found or the value not specified correctly: {"Id"}");
        }

        _client.DeleteLicensePlateList(listId);

        // The item's own path is passed as the result path, unlike DeleteRegistrationNumbers,
        // which returns a result without properties and children.
        return MethodTypesHelper.CreateInvokeResult(item, item.Path, resultType: "Result", resultValue: "Success");
    }
    private IDictionary<string, string> GetListMembers()
    {
        var lists = _client.GetLicensePlateLists();
        // The keys are the ids in interpolated text form, so two lists with the same id would make
        // ToDictionary throw ArgumentException.
        return lists.ToDictionary(s => $"{s.Id}", s => s.Name);
    }

    private static Property CreateIdProperty(IDictionary<string, string> members)
    {
        // The Id property starts with an empty value, and its allowed values are the ids from
        // members, each shown with its list name.
        return GeneralPropertyDefinitions.GetEnumProperty("Id",
            string.Empty,
            ConfigurationApiResources.PropertyGeneralId,
            "PropertyGeneralId",
            string.Empty,
            members);
    }
}
