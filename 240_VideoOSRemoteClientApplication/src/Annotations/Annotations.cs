using System;

namespace VideoOS.RemoteClient.Application.Annotations
{
	/// <summary>
	/// Extend the scope when code considered unused is actually used
	/// Annotation from ReSharper
	/// <PackageReference Include="JetBrains.Annotations" Version="2019.1.3" />
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>Default</summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		/// <summary>Access</summary>
		Access = 1,
		/// <summary>Assign</summary>
		Assign = 2,
		/// <summary>InstantiatedWithFixedConstructorSignature</summary>
		InstantiatedWithFixedConstructorSignature = 4,
		/// <summary>InstantiatedNoFixedConstructorSignature</summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}

	/// <summary>
	/// Extend the scope when code considered unused is actually used
	/// Annotation from ReSharper
	/// <PackageReference Include="JetBrains.Annotations" Version="2019.1.3" />
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>Default</summary>
		Default = Itself,
		/// <summary>Itself</summary>
		Itself = 1,
		/// <summary>Members</summary>
		Members = 2,
		/// <summary>WithMembers</summary>
		WithMembers = Itself | Members
	}
}
