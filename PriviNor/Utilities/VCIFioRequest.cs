namespace PriviNor.Utilities
{
	/// <summary>
	/// A field I/O request.
	/// </summary>
	public class VCIFioRequest
	{
		public uint Request { get; set; }

		public byte[] Data { get; set; }
	}
}
