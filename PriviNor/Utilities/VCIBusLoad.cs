namespace PriviNor.Utilities
{
	/// <summary>
	/// The load of one bus channel, in percent.
	/// </summary>
	public class VCIBusLoad
	{
		public uint Channel { get; set; }

		public double Load { get; set; }
	}
}
