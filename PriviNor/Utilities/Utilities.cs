namespace PriviNor.Utilities
{
	/// <summary>
	/// Settings of the ELDAVAN installation that the native layer holds.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// The folder the ELDAVAN applications share their data in.
		/// </summary>
		public static string CommonAppDataPath
		{
			get { return UtilitiesNativeExternal.GetCommonAppDataPath(); }
		}

		/// <summary>
		/// Asks the native layer for the licence of the API.
		/// </summary>
		/// <returns>true if a valid licence is available</returns>
		public static bool SetLicense()
		{
			return UtilitiesNativeExternal.SetLicense();
		}
	}
}
