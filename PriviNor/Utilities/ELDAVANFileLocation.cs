namespace PriviNor.Utilities
{
	/// <summary>
	/// HOST is 0 and VCI is 1, so default(ELDAVANFileLocation) is HOST.
	/// </summary>
	public enum ELDAVANFileLocation : uint
	{
		ELDAVAN_FILE_LOCATION_HOST = 0u,
		ELDAVAN_FILE_LOCATION_VCI = 1u
	}
}
