namespace PriviNor.Utilities
{
	/// <summary>
	/// A command a client sends to a connection.
	/// </summary>
	public class VCICommand
	{
		public uint Id { get; set; }

		public byte[] Data { get; set; }
	}
}
