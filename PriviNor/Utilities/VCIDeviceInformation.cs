using System.Collections.Generic;

namespace PriviNor.Utilities
{
	/// <summary>
	/// A VCI as a scan finds it: serial number and hardware type, the properties the scan was
	/// asked to acquire, and the connections it can be reached on.
	/// </summary>
	public class VCIDeviceInformation
	{
		public VCIDeviceInformation()
		{
			Connections = new List<VCIConnectionInformation>();
		}

		public uint SerialNumber { get; set; }

		/// <summary>
		/// hsx, hsc, hsl, VINing_1000 or VINing_2000
		/// </summary>
		public string HardwareType { get; set; }

		public string Name { get; set; }

		public string FirmwareVersion { get; set; }

		public string BootLoaderVersion { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// The host whose application is connected to the VCI; empty while it is free.
		/// </summary>
		public string ConnectedTo { get; set; }

		public List<VCIConnectionInformation> Connections { get; private set; }
	}
}
