using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using PriviNor.Utilities;

namespace PriviNor.FileHandling
{
	public partial class FileEcuHandling : IDisposable
	{
		private unsafe NativeFileEcuHandling* m_data;

		/// <summary>
		/// The exchange of files between the VCI and its ECUs over the connection.
		/// </summary>
		public unsafe FileEcuHandling(PriviNor.ConnectionHandling.Connection connection)
		{
			m_data = FileHandlingNativeExternal.NewFileEcuHandling(connection.NativeHandle);
		}

		private unsafe void ReleaseNative()
		{
			FileHandlingNativeExternal.DeleteObject(m_data);
			m_data = null;
		}

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Either value of disposing leads straight to ReleaseNative.
			if (disposing)
			{
				this.ReleaseNative();
				return;
			}
			this.ReleaseNative();
		}

		public void Dispose()
		{
			// SuppressFinalize runs only after Dispose(true) returns, so a throw leaves
			// finalization requested.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
