namespace PriviNor.Utilities
{
	/// <summary>
	/// The data type of a VCI parameter.
	/// </summary>
	public enum VCIParameterType : uint
	{
		VCI_PARAMETER_TYPE_BOOL = 1u,
		VCI_PARAMETER_TYPE_INT8 = 2u,
		VCI_PARAMETER_TYPE_UINT8 = 3u,
		VCI_PARAMETER_TYPE_INT16 = 4u,
		VCI_PARAMETER_TYPE_UINT16 = 5u,
		VCI_PARAMETER_TYPE_INT32 = 6u,
		VCI_PARAMETER_TYPE_UINT32 = 7u,
		VCI_PARAMETER_TYPE_ENUM = 8u,
		VCI_PARAMETER_TYPE_STRING = 9u,
		VCI_PARAMETER_TYPE_BLOCK = 10u
	}
}
