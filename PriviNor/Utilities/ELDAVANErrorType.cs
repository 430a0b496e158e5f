namespace PriviNor.Utilities
{
	/// <summary>
	/// Where an error or info indication comes from.
	/// </summary>
	public enum ELDAVANErrorType : uint
	{
		ELDAVAN_ERROR_TYPE_CONNECTION = 0u,
		ELDAVAN_ERROR_TYPE_VCI = 1u,
		ELDAVAN_ERROR_TYPE_HOST = 2u
	}
}
