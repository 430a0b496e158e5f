namespace PriviNor.Utilities
{
	/// <summary>
	/// Data a client sends on a connection.
	/// </summary>
	public class VCIData
	{
		public uint Channel { get; set; }

		public byte[] Data { get; set; }
	}
}
