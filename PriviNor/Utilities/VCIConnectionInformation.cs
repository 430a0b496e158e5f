using PriviNor.ConnectionHandling;

namespace PriviNor.Utilities
{
	/// <summary>
	/// One way to reach a VCI: over the network (its address and port) or over USB.
	/// </summary>
	public class VCIConnectionInformation
	{
		public ConnectionType Type { get; set; }

		/// <summary>
		/// IP address of a network connection; empty for USB.
		/// </summary>
		public string Address { get; set; }

		public ushort Port { get; set; }
	}
}
