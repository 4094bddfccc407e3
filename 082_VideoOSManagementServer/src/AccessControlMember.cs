/*
 * Static entry points for access-control group membership. Each one validates the group or member
 * id strings and then forwards the call to a component created from the request context. Every
 * call creates its own component and disposes it before returning, so no state is shared between
 * calls.
 */
using System;

namespace VideoOS.Management.Server
{
  internal sealed class AccessControlMember
  {
    /// <summary>
    /// MemberId and GroupId are Guids, while the methods below take ids as strings and pass them
    /// through Validation.CheckObjectId.
    /// </summary>
    public Guid MemberId { get; set; }

    public Guid GroupId { get; set; }

    public DateTime LastModified { get; set; }

    internal static AccessControlMember[] QueryAccessControlMembers(IGeminiRequestContext requestContext, string groupId)
    {
      // The id is passed by ref, so the component receives the value left after validation, which
      // may differ from the caller's original string.
      Validation.CheckObjectId(ref groupId, nameof (groupId), false);
      using (IAccessControlMemberComponent accessControlMemberComponent = requestContext.CreateAccessControlMemberComponent())
        return accessControlMemberComponent.QueryAccessControlMembers(requestContext, groupId);
    }

    /// <summary>
    /// Takes no id, so unlike the other entry points it does no validation before querying.
    /// </summary>
    internal static AccessControlMember[] QueryAccessControlAllMembers(IGeminiRequestContext requestContext)
    {
      using (IAccessControlMemberComponent accessControlMemberComponent = requestContext.CreateAccessControlMemberComponent())
        return accessControlMemberComponent.QueryAccessControlAllMembers(requestContext);
    }

    internal static void AddAccessControlMember(
      IGeminiRequestContext requestContext,
      string groupId,
      string memberId)
    {
      Validation.CheckObjectId(ref groupId, nameof (groupId), false);
      Validation.CheckObjectId(ref memberId, nameof (memberId), false);
      using (IAccessControlMemberComponent accessControlMemberComponent = requestContext.CreateAccessControlMemberComponent())
        accessControlMemberComponent.AddAccessControlMember(requestContext, groupId, memberId);
    }

    internal static void RemoveAccessControlMember(
      IGeminiRequestContext requestContext,
      string groupId,
      string memberId)
    {
      Validation.CheckObjectId(ref groupId, nameof (groupId), false);
      Validation.CheckObjectId(ref memberId, nameof (memberId), false);
      using (IAccessControlMemberComponent accessControlMemberComponent = requestContext.CreateAccessControlMemberComponent())
        accessControlMemberComponent.RemoveAccessControlMember(requestContext, groupId, memberId);
    }

    internal static string QueryOwningGroupId(IGeminiRequestContext requestContext, string memberId)
    {
      Validation.CheckObjectId(ref memberId, nameof (memberId), false);
      using (IAccessControlMemberComponent accessControlMemberComponent = requestContext.CreateAccessControlMemberComponent())
        return accessControlMemberComponent.QueryOwningGroupId(requestContext, memberId);
    }
  }
}
