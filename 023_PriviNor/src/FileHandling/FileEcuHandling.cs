using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using PriviNor.Utilities;

namespace PriviNor.FileHandling
{
	public partial class FileEcuHandling : IDisposable
	{
		private unsafe NativeFileEcuHandling* m_data;

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// Either value of A_0 leads straight to ReleaseNative.
			if (A_0)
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
