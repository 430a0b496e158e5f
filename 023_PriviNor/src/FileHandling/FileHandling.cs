using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PriviNor.FileHandling
{
	public partial class FileHandling : IDisposable
	{
		private unsafe NativeFileHandling* m_data;

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// Both branches end in ReleaseNative; A_0 only decides whether the call goes through
			// ReleaseManaged.
			if (A_0)
			{
				this.ReleaseManaged();
				return;
			}
			this.ReleaseNative();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
