namespace PriviNor.Utilities
{
	/// <summary>
	/// The state of the block sequencer.
	/// </summary>
	public class VCIBSStatus
	{
		public uint Status { get; set; }
	}
}
