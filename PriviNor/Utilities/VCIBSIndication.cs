namespace PriviNor.Utilities
{
	/// <summary>
	/// An error or info indication of the block sequencer.
	/// </summary>
	public class VCIBSIndication : ELDAVANIndication
	{
	}
}
