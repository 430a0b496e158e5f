namespace PriviNor.Utilities
{
	/// <summary>
	/// An error or info indication: its type, number and text.
	/// </summary>
	public class ELDAVANIndication
	{
		public ELDAVANErrorType Type { get; set; }

		public uint Number { get; set; }

		public string Message { get; set; }
	}
}
