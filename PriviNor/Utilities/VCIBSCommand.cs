namespace PriviNor.Utilities
{
	/// <summary>
	/// A command for the block sequencer.
	/// </summary>
	public class VCIBSCommand
	{
		public uint Id { get; set; }

		public byte[] Data { get; set; }
	}
}
