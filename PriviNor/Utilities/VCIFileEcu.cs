namespace PriviNor.Utilities
{
	/// <summary>
	/// A file the VCI hands to or takes from an ECU.
	/// </summary>
	public class VCIFileEcu
	{
		public string FileName { get; set; }

		public byte[] Data { get; set; }
	}
}
