using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PriviNor.FileHandling
{
	public partial class FileSystemEntry : IDisposable
	{
		private unsafe NativeFileSystemEntry* m_data;

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				this.ReleaseManaged();
				return;
			}
			this.ReleaseNative();
		}

		public void Dispose()
		{
			// If Dispose(true) throws, SuppressFinalize is skipped and finalization stays
			// requested.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
