#pragma warning restore 1591
namespace VideoOS.Shared.ServerAPI.ApiGatewayClient
{
	/// <summary>
	/// Represents the type of tag used in an add basic owner info server task.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum AddBasicOwnerInfoServerTaskTagType
	{
		[System.Runtime.Serialization.EnumMember(Value = "address.Name")]
		Address_Name = 0,

		[System.Runtime.Serialization.EnumMember(Value = "address.Address")]
		Address_Address = 1,

		[System.Runtime.Serialization.EnumMember(Value = "address.State")]
		Address_State = 2,

		[System.Runtime.Serialization.EnumMember(Value = "address.Phone")]
		Address_Phone = 3,

		[System.Runtime.Serialization.EnumMember(Value = "address.Country")]
		Address_Country = 4,

		[System.Runtime.Serialization.EnumMember(Value = "address.ZipCode")]
		Address_ZipCode = 5,

		[System.Runtime.Serialization.EnumMember(Value = "admin.Name")]
		Admin_Name = 6,

		[System.Runtime.Serialization.EnumMember(Value = "admin.Address")]
		Admin_Address = 7,

		[System.Runtime.Serialization.EnumMember(Value = "admin.Phone")]
		Admin_Phone = 8,

		[System.Runtime.Serialization.EnumMember(Value = "additional.AdditionalInfo")]
		Additional_AdditionalInfo = 9,
	}

	/// <summary>
	/// Defines categories used for alarm definitions
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum AlarmDefinitionsCategory
	{
		[System.Runtime.Serialization.EnumMember(Value = "00000000-0000-0000-0000-000000000000")]
		_00000000000000000000000000000000 = 0,

		[System.Runtime.Serialization.EnumMember(Value = "b5f8dbb2-3134-475c-ab09-fcff2e06165c")]
		B5f8dbb23134475cAb09Fcff2e06165c = 1,

		[System.Runtime.Serialization.EnumMember(Value = "34952a5f-1a37-4144-8e52-eedf7fbe2dcc")]
		_34952a5f1a3741448e52Eedf7fbe2dcc = 2,

	}

	/// <summary>
	/// Defines the 12 available alarm event type groups
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum AlarmDefinitionsEventTypeGroup
	{
		[System.Runtime.Serialization.EnumMember(Value = "1eacbcad-d566-4375-834b-cfbe3d937caa")]
		_1eacbcadD5664375834bCfbe3d937caa = 0,

		[System.Runtime.Serialization.EnumMember(Value = "6b90aee7-e6a5-4b5c-82aa-1686c19afe19")]
		_6b90aee7E6a54b5c82aa1686c19afe19 = 1,

		[System.Runtime.Serialization.EnumMember(Value = "b1ca6710-f244-4ce2-8daf-662e342c405a")]
		B1ca6710F2444ce28daf662e342c405a = 2,

		[System.Runtime.Serialization.EnumMember(Value = "64d2c24b-a92f-48a0-b9ca-707af7828d67")]
		_64d2c24bA92f48a0B9ca707af7828d67 = 3,

		[System.Runtime.Serialization.EnumMember(Value = "5946b6fa-44d9-4f4c-82bb-46a17b924265")]
		_5946b6fa44d94f4c82bb46a17b924265 = 4,

		[System.Runtime.Serialization.EnumMember(Value = "2fb8e979-188e-44cc-b1b7-a7ed9c91e5c0")]
		_2fb8e979188e44ccB1b7A7ed9c91e5c0 = 5,

		[System.Runtime.Serialization.EnumMember(Value = "00000000-0000-0000-0000-000000000000")]
		_00000000000000000000000000000000 = 6,

		[System.Runtime.Serialization.EnumMember(Value = "a96692c8-51b1-4f87-b12c-0d3d9cbfc5a4")]
		A96692c851b14f87B12c0d3d9cbfc5a4 = 7,

		[System.Runtime.Serialization.EnumMember(Value = "6530afe1-bd9d-447c-a796-380cbad2d11c")]
		_6530afe1Bd9d447cA796380cbad2d11c = 8,

		[System.Runtime.Serialization.EnumMember(Value = "1d3e945c-ecf3-49eb-85b2-3f79b8a14927")]
		_1d3e945cEcf349eb85b23f79b8a14927 = 9,

		[System.Runtime.Serialization.EnumMember(Value = "921f36dc-8d7a-4895-bb9b-265d44f9e784")]
		_921f36dc8d7a4895Bb9b265d44f9e784 = 10,

		[System.Runtime.Serialization.EnumMember(Value = "69d5a520-576c-4040-9fcc-f4442aa21438")]
		_69d5a520576c40409fccF4442aa21438 = 11,

	}
	/// <summary>
	/// Defines the 4 available alarm event type priorities
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum AlarmDefinitionsPriority
	{
		[System.Runtime.Serialization.EnumMember(Value = "8188ff24-b5da-4c19-9ebf-c1d8fc2caa75")]
		_8188ff24B5da4c199ebfC1d8fc2caa75 = 0,

		[System.Runtime.Serialization.EnumMember(Value = "9ad9338b-22ba-4f2e-bf62-e6948ae99bbf")]
		_9ad9338b22ba4f2eBf62E6948ae99bbf = 1,

		[System.Runtime.Serialization.EnumMember(Value = "34f1f987-6854-44fb-88a5-daa0add1e38a")]
		_34f1f987685444fb88a5Daa0add1e38a = 2,

		[System.Runtime.Serialization.EnumMember(Value = "56afc657-0b84-41ee-a75a-f64b702c87f4")]
		_56afc6570b8441eeA75aF64b702c87f4 = 3,

	}
	/// <summary>
	/// Defines possible relative intervals in the archive schedule frequency.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum ArchiveSchedulesFrequencyRelativeInterval
	{
		[System.Runtime.Serialization.EnumMember(Value = "First")]
		First = 0,

		[System.Runtime.Serialization.EnumMember(Value = "Second")]
		Second = 1,

		[System.Runtime.Serialization.EnumMember(Value = "Third")]
		Third = 2,

		[System.Runtime.Serialization.EnumMember(Value = "Fourth")]
		Fourth = 3,

		[System.Runtime.Serialization.EnumMember(Value = "Last")]
		Last = 4,

	}

	/// <summary>
	/// Enum which represents what the security namespace is for the overall
	/// security permissions.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public enum ChangeOverallSecurityPermissionsServerTaskSecurityNamespace
	{
		[System.Runtime.Serialization.EnumMember(Value = "e9914e39-a67a-496c-a3c1-5b4aaab28f15")]
		E9914e39A67a496cA3c15b4aaab28f15 = 0,

		[System.Runtime.Serialization.EnumMember(Value = "9710735d-eb10-44ea-888d-fa8ab05a6433")]
		_9710735dEb1044ea888dFa8ab05a6433 = 1,

		[System.Runtime.Serialization.EnumMember(Value = "6339122c-04f5-41f2-b3e3-3555997cfcef")]
		_6339122c04f541f2B3e33555997cfcef = 2,

		[System.Runtime.Serialization.EnumMember(Value = "f97772d8-7b6d-4ea4-b6b5-ee4ea010fa2c")]
		F97772d87b6d4ea4B6b5Ee4ea010fa2c = 3,

		[System.Runtime.Serialization.EnumMember(Value = "623d03f8-c5d5-46bc-a2f4-4c03562d4f85")]
		_623d03f8C5d546bcA2f44c03562d4f85 = 4,

		[System.Runtime.Serialization.EnumMember(Value = "15f48f88-ca89-4926-9a84-2b02864ec77a")]
		_15f48f88Ca8949269a842b02864ec77a = 5,

		[System.Runtime.Serialization.EnumMember(Value = "48b602bc-e752-4bbf-8e2a-7de01f53a6dd")]
		_48b602bcE7524bbf8e2a7de01f53a6dd = 6,

		[System.Runtime.Serialization.EnumMember(Value = "ede4d51c-f691-4894-9c0b-c3ae096dc04d")]
		Ede4d51cF69148949c0bC3ae096dc04d = 7,

		[System.Runtime.Serialization.EnumMember(Value = "3ed79ef0-ee2f-40b8-a49a-17e9380c5932")]
		_3ed79ef0Ee2f40b8A49a17e9380c5932 = 8,

		[System.Runtime.Serialization.EnumMember(Value = "a95fce90-753d-4cb7-86fb-f8cad9f93b67")]
		A95fce90753d4cb786fbF8cad9f93b67 = 9,

		[System.Runtime.Serialization.EnumMember(Value = "8732fcac-a63c-46ea-9683-532b4c6644e7")]
		_8732fcacA63c46ea9683532b4c6644e7 = 10,

		[System.Runtime.Serialization.EnumMember(Value = "ec543c56-adf7-4600-b9ad-97e166552be9")]
		Ec543c56Adf74600B9ad97e166552be9 = 11,

		[System.Runtime.Serialization.EnumMember(Value = "d4ff31cd-d9ac-46df-8e92-5b545d191baf")]
		D4ff31cdD9ac46df8e925b545d191baf = 12,

		[System.Runtime.Serialization.EnumMember(Value = "2e319f3e-0350-4df1-90c6-633ead31c117")]
		_2e319f3e03504df190c6633ead31c117 = 13,

		[System.Runtime.Serialization.EnumMember(Value = "d4d19c01-03f2-4ac6-9d2b-5356b5de62f1")]
		D4d19c0103f24ac69d2b5356b5de62f1 = 14,

		[System.Runtime.Serialization.EnumMember(Value = "988d493d-1597-4be6-aff0-396bfd5d047a")]
		_988d493d15974be6Aff0396bfd5d047a = 15,

		[System.Runtime.Serialization.EnumMember(Value = "c24c91a7-7d89-459b-b78e-c4548c74640d")]
		C24c91a77d89459bB78eC4548c74640d = 16,

		[System.Runtime.Serialization.EnumMember(Value = "875f4a4e-4d78-4a8d-a978-290227253475")]
		_875f4a4e4d784a8dA978290227253475 = 17,

		[System.Runtime.Serialization.EnumMember(Value = "2d4048fa-41da-435a-a800-2419137e4a3e")]
		_2d4048fa41da435aA8002419137e4a3e = 18,

		[System.Runtime.Serialization.EnumMember(Value = "46bb0392-fd06-465b-8776-b90ac16639b3")]
		_46bb0392Fd06465b8776B90ac16639b3 = 19,

		[System.Runtime.Serialization.EnumMember(Value = "9807ca8a-46c2-45ed-9446-6423dae2cd88")]
		_9807ca8a46c245ed94466423dae2cd88 = 20,

		[System.Runtime.Serialization.EnumMember(Value = "55bf1320-0224-48c7-8f57-bd41090576c8")]
		_55bf1320022448c78f57Bd41090576c8 = 21,

		[System.Runtime.Serialization.EnumMember(Value = "d2d396e4-819e-4226-aa7f-af36896d78bc")]
		D2d396e4819e4226Aa7fAf36896d78bc = 22,

		[System.Runtime.Serialization.EnumMember(Value = "c201ae6f-6ff3-41d4-bcbf-0f9db5049988")]
		C201ae6f6ff341d4Bcbf0f9db5049988 = 23,

		[System.Runtime.Serialization.EnumMember(Value = "77fa1106-fa1d-4c52-a945-b6f87f89deec")]
		_77fa1106Fa1d4c52A945B6f87f89deec = 24,

		[System.Runtime.Serialization.EnumMember(Value = "743c1a10-c864-4f9f-8a56-57f31e42d1db")]
		_743c1a10C8644f9f8a5657f31e42d1db = 25,

		[System.Runtime.Serialization.EnumMember(Value = "567a4819-a38c-4e17-a982-45c780485c13")]
		_567a4819A38c4e17A98245c780485c13 = 26,

		[System.Runtime.Serialization.EnumMember(Value = "77f8f2a9-9de8-4048-8d63-26bf44dcced1")]
		_77f8f2a99de840488d6326bf44dcced1 = 27,

		[System.Runtime.Serialization.EnumMember(Value = "32979a29-2887-4ff5-b568-3876967f1730")]
		_32979a2928874ff5B5683876967f1730 = 28,

		[System.Runtime.Serialization.EnumMember(Value = "fbfb0321-ab7e-416d-8b8d-a558d24166fb")]
		Fbfb0321Ab7e416d8b8dA558d24166fb = 29,

		[System.Runtime.Serialization.EnumMember(Value = "76de2b27-de9c-4f46-865a-e7445d47e70e")]
		_76de2b27De9c4f46865aE7445d47e70e = 30,

		[System.Runtime.Serialization.EnumMember(Value = "14d0e992-e258-4582-8ee3-ae8e42966c66")]
		_14d0e992E25845828ee3Ae8e42966c66 = 31,

		[System.Runtime.Serialization.EnumMember(Value = "b9a5bc9c-e9a5-4a15-8453-ffa41f2815ac")]
		B9a5bc9cE9a54a158453Ffa41f2815ac = 32,

		[System.Runtime.Serialization.EnumMember(Value = "9a1492d1-fca0-44d7-ba9c-3699c99063a7")]
		_9a1492d1Fca044d7Ba9c3699c99063a7 = 33,

		[System.Runtime.Serialization.EnumMember(Value = "b4ee79cc-7d0b-449f-a53a-ebf0a3d1f14b")]
		B4ee79cc7d0b449fA53aEbf0a3d1f14b = 34,

		[System.Runtime.Serialization.EnumMember(Value = "b8c43ca4-eff1-40d9-8ff5-2721498bc56c")]
		B8c43ca4Eff140d98ff52721498bc56c = 35,

		[System.Runtime.Serialization.EnumMember(Value = "693e7bff-2495-41af-aff9-7e07736342b3")]
		_693e7bff249541afAff97e07736342b3 = 36,

		[System.Runtime.Serialization.EnumMember(Value = "34992814-0e16-4724-9975-9d73933cdddf")]
		_349928140e16472499759d73933cdddf = 37,

	}

#pragma warning restore  1591
}
