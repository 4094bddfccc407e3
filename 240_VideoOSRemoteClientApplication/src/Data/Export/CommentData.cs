using System;

namespace VideoOS.RemoteClient.Application.Data.Export;

/// <summary>
/// Adds comments to a media container
/// </summary>
public class CommentData : ICloneable
{
	/// <summary>
	/// Id for the so-called Project Comment 
	/// </summary>
	private const string ProjectCommentId = "A1E7028D-7EF9-4BBE-8623-47B73FC8309B";

	/// <summary>
	/// Id of created item
	/// </summary>
	public string Id { get; private set; }

	/// <summary>
	/// Display name of the comment
	/// </summary>
	public string DisplayName { get; set; }

	/// <summary>
	/// Text of the comment
	/// </summary>
	public string Text { get; set; }

	/// <summary>
	/// From where did a change occur?
	/// </summary>
	public EditMode CommentEditMode { get; set; }

	/// <summary>
	/// This is mandatory item
	/// </summary>
	public bool IsProjectComment => Id == ProjectCommentId;

	/// <summary>
	/// Type of this comment
	/// </summary>
	public CommentDataType CommentType => IsProjectComment ? CommentDataType.ProjectComment : CommentDataType.DeviceComment;

	/// <summary>
	/// Creates a comment with the given id
	/// </summary>
	/// <param name="id"></param>
	public CommentData(string id)
	{ 
		// Every constructor passes through here, so Id is always set; whether a comment counts as
		// the project comment depends only on this id.
		Id = id; // always create an id
	}

	/// <summary>
	/// Crearting a new user comment
	/// </summary>
	public CommentData() : this(System.Guid.NewGuid().ToString())
	{ 
	}

	/// <summary>
	/// Creates a comment with the given id and display name
	/// </summary>
	/// <param name="id"></param>
	/// <param name="displayName"></param>
	public CommentData(string id, string displayName) : this(id)
	{
		DisplayName = displayName;
	}

	/// <summary>
	/// Clone this instance
	/// </summary>
	/// <returns></returns>
	public object Clone()
	{
		// Shallow copy; all fields are strings or the edit mode, so the clone carries the same id
		// and stays a project comment if the source was one.
		return MemberwiseClone();
	}

	/// <summary>
	/// Creating a new Project Comment
	/// </summary>
	/// <param name="displayName"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	public static CommentData CreateProjectComment(string displayName, string text)
	{
		// Using the fixed id is what makes IsProjectComment true and CommentType report
		// ProjectComment for this instance.
		return new CommentData(ProjectCommentId) { DisplayName = displayName, Text = text };
	}
}
